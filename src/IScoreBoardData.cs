/// <summary>
/// The counters that the live ScoreBoard and its saved copy ScoreBoardData both carry.
/// </summary>
public interface IScoreBoardData
{
	int score { get; set; }
	int move { get; set; }
	float power { get; set; }
	int skip { get; set; }

	float timer { get; set; }

	bool undo { get; set; }
	int undo_counter { get; set; }
	int undo_mark { get; set; }

	int sub_counter { get; set; }
	int super_sub_counter { get; set; }

	int combo { get; set; }

	int last_added_score { get; set; }
	float last_added_power { get; set; }
}
