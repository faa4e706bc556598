/*
 * Controller for the score board. It binds itself as the view's handler and switches the view
 * between a review state and an after-play state. It also forwards the replay request and opens
 * the leaderboard.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG;
using DG.Tweening;
using GameKit;
using UnityEngine.UI;

public class ScoreBoardViewController : UIController, ScoreBoardView.IHandle
{
	public ScoreBoardView view;
	public Callback onReplayGame;

	public int current_score;

	public int history_score;

	public int step;

	public int play_count;

  public override void init(){
    base.init();
    this.play_count = 0;
    this.view = this.createMainView<ScoreBoardView>();
    this.view.bind(this);
    this.review();
  }

	/// <summary>
	/// Does nothing while locked or when no onReplayGame callback is set.
	/// </summary>
	public void replayGame()
	{
		if(this.locked)
		{
			return;
		}
		if(this.onReplayGame != null)
		{
			this.onReplayGame();
		}
	}

	/// <summary>
	/// After a game, the replay button shows and the tail is hidden. review does the opposite. Both
	/// then recolour the view.
	/// </summary>
	public void afterPlay()
	{
		UnityExten.Actively(this.view.replay.gameObject);
		UnityExten.UnActively(this.view.tail);
		this.view.colour();
	}

	public void review()
	{
		UnityExten.UnActively(this.view.replay.gameObject);
		UnityExten.Actively(this.view.tail);
		this.view.colour();
	}

	public void openGameCenter()
	{
		// The leaderboard opens once the report callback fires, whether or not the report
		// succeeded.
		Social.ReportScore(GameGlobalData.Get().play.high_score, AppInformation.LeaderBoardID_HighScore, (bool success) => {
			Social.ShowLeaderboardUI();
		});
	}
}
