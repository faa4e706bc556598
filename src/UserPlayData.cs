/*
 * Holds the player's persistent progress: guide flags, step count and scores, with
 * GameGlobalData.setScore keeping high_score, last_high_score and is_new_record in step.
 */
using UnityEngine;


//玩家最基础的游戏数据记录
public class UserPlayData
{
    public bool is_guided;

    public bool skip_guided;

    public bool undo_guided;

	//注意：由于设计，以下数据写入以及读取时间必须遵循 GameMenu Start -> lateUpdate函数
	//否则 high_score等数据会变得不准确
    public bool is_new_record;

    public int high_score;

    public int last_score;

	public int last_high_score;

    public int step;

    public UserPlayData()
    {
    }
}
