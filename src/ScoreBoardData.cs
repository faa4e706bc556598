/*
 * Plain serializable copy of a score board, used by HexSnakePlayData so that LitJson can write the
 * score, move, power, skip, timer, undo, sub, combo and last-added values. Its float properties
 * depend on the float exporter and importer registered in Main.
 */
using GameKit;
using LitJson;

public class ScoreBoardData : IScoreBoardData
{
    public int score
    {
        get;
        set;
    }

    public int move
    {
        get;
        set;
    }

    public float power
    {
        get;
        set;
    }

    public int skip
    {
        get;
        set;
    }

    public float timer
    {
        get;
        set;
    }

    public bool undo
    {
        get;
        set;
    }
    
    public int undo_counter
    {
        get;
        set;
    }

    public int undo_mark
    {
        get;
        set;
    }

    public int sub_counter
    {
        get;
        set;
    }

    public int super_sub_counter
    {
        get;
        set;
    }

    public int combo
    {
        get;
        set;
    }

    public int last_added_score
    {
        get;
        set;
    }

    public float last_added_power
    {
        get;
        set;
    }

    /// <summary>
    /// Copies every field from the source.
    /// </summary>
    public static ScoreBoardData Create(IScoreBoardData source)
    {
        // The result is a detached snapshot: later changes to source do not reach it, because
        // every property holds a value type.
        ScoreBoardData data = new ScoreBoardData();

        data.score = source.score;
        data.move = source.move;
        data.power = source.power;
        data.skip = source.skip;
        data.timer = source.timer;
        data.undo = source.undo;
        data.undo_counter = source.undo_counter;
        data.undo_mark = source.undo_mark;

        data.sub_counter = source.sub_counter;
        data.super_sub_counter = source.super_sub_counter;
        data.combo = source.combo;
        data.last_added_score = source.last_added_score;
        data.last_added_power = source.last_added_power;

        return data;
    }
}
