using UnityEngine;


//玩家特权记录
public class GamePrivilege
{
    /// <summary>
    /// 是否已购买去广告
    /// </summary>
    /// <value><c>true</c> if possess remove ads; otherwise, <c>false</c>.</value>
    public bool possess_remove_ads;

    /// <summary>
    /// 是否已购买跳过滑块
    /// </summary>
    /// <value><c>true</c> if possess skip slider; otherwise, <c>false</c>.</value>
    public bool possess_skip_slider;

    /// <summary>
    /// Both privileges start false and are set only by GameGlobalData.purchased.
    /// </summary>
    public GamePrivilege()
    {
    }
}
