/*
 * Shows the end-of-game board: a title, the current score, the best score, a step count, a replay
 * button and a button whose image is the cup. Text comes from the play record in GameGlobalData
 * and colours from the day or night palette. Both buttons forward to the bound IHandle and do
 * nothing after unBind.
 */
using UnityEngine;
using UnityEngine.UI;
using GameKit;

public class ScoreBoardView : UIView {

	public interface IHandle {
		void openGameCenter();
		void replayGame();
	}

	//root
	public Text score_title;
	//content
	public Text current_score; //current
	public Text high_score;//highest
	public Text step;
	public Button replay;
	public Button gamecenter;
	public Image cup;
	//bottom
	public GameObject tail;

	public IHandle handle;

	public override void init() {
		root = AssetsMgr.Get ().cache.getObject ("ui/views/ScoreBoardView").Instance ().GetComponent<RectTransform> ();
		score_title = root.Find ("score_title").GetComponent<Text> ();
		current_score = root.Find ("current_score").GetComponent<Text> ();
		high_score = root.Find ("high_score").GetComponent<Text> ();
		step = root.Find ("step").GetComponent<Text> ();
		replay = root.Find ("replay").GetComponent<Button> ();
		replay.onClick.AddListener (replayHandle);
		gamecenter = root.Find ("gamecenter").GetComponent<Button> ();
		gamecenter.onClick.AddListener (gamecenterHandle);
		cup = gamecenter.transform.Find ("Image").GetComponent<Image> ();
		tail = root.Find ("bottom").Find ("tail").gameObject;
		
		localization ();
		colour ();
	}

	public override void autoLayout() {
		if (root == null)
			return;
		root.Reset ().setAnchor (UIAnchor.StretchCenter).setPivot (UIPivot.MiddleCenter).setWidth (1242);
	}

	public override void localization() {
		int highest = GameGlobalData.Get ().play.high_score;
		int current = GameGlobalData.Get ().play.last_score;
		int last_highest = GameGlobalData.Get ().play.last_high_score;
		int _step = GameGlobalData.Get ().play.step;
		bool new_record = GameGlobalData.Get ().play.is_new_record;

		// A new record is announced only for a nonzero score, and then the second line shows the
		// previous best from last_high_score. A zero score always takes the plain title and
		// current best, whatever is_new_record says.
		if (current != 0) {
			if (new_record) {
				score_title.text = LocalizationMgr.Get ().load ("ui/Label_New_Record_Title");
				current_score.text = current.ToString ();
				// For example, a score of 120 that beats an old best of 90 shows the record title,
				// 120, and the last-high text formatted with 90.
				high_score.text = string.Format (LocalizationMgr.Get ().load ("ui/Label_Score_Last_High"), last_highest);
			} else {
				score_title.text = LocalizationMgr.Get ().load ("ui/Label_Score_Title");
				current_score.text = current.ToString ();
				high_score.text = string.Format (LocalizationMgr.Get ().load ("ui/Label_Score_High"), highest);
			}
		} else {
			score_title.text = LocalizationMgr.Get ().load ("ui/Label_Score_Title");
			current_score.text = current.ToString ();
			high_score.text = string.Format (LocalizationMgr.Get ().load ("ui/Label_Score_High"), highest);
		}

		step.text = string.Format (LocalizationMgr.Get ().load ("ui/Label_Step"), _step);
		replay.SetLabel (LocalizationMgr.Get ().load ("ui/Button_Replay"));
	}

	public override void colour() {
		// Every Text and Image under the root, the cup and current score included, is first given
		// the general palette colour. The cup and current score are then overridden, so those two
		// lines must stay after the loops.
		MaskableGraphic[] graphics = root.gameObject.GetComponentsInChildren<MaskableGraphic> ();
		if (GameGlobalData.Get ().setting.is_night_mode) {
			for (int i = 0; i < graphics.Length; i++) {
				graphics [i].setColor (ColorExten.Night.Image ());
			}
			cup.setColor(ColorExten.Night.Cup());
		} else {
			for (int i = 0; i < graphics.Length; i++) {
				graphics [i].setColor (ColorExten.Day.Image ());
			}
			cup.setColor(ColorExten.Day.Cup());
		}
		// The current score is red in both modes.
		current_score.color = ColorExten.Red ();
	}

	public override void destroy() {
		root.gameObject.Destroy ();
	}

	public void bind(IHandle handler) {
		handle = handler;
	}

	public void unBind() {
		handle = null;
	}

	#region event
	public void replayHandle() {
		if (handle != null) {
			handle.replayGame();
		}
	}

	public void gamecenterHandle() {
		if (handle != null) {
			handle.openGameCenter();
		}
	}
	#endregion
}
