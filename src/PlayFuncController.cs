/*
 * Runs the in-game function menu. Pressing a side strip of PlayFuncView opens a vertical list of
 * entries, dragging moves a select handle along it, and releasing acts on whichever entry the
 * handle sits over. Each entry owns a band of handle positions. Its isX test dims every entry
 * first and lights its own on a match. waiting returns the menu to idle: it closes the list and
 * restores the side strips.
 */
using GameKit;
using UnityEngine.EventSystems;
using DG.Tweening;

public class PlayFuncController : UIController, PlayFuncView.IHandle {

	public PlayFuncView view;

	public Callback onRestartGame;

	public Callback onBackHome;

	public override void init() {
		view = this.createMainView<PlayFuncView> ();
		view.handler = this;
		waiting ();
	}

	public void awaken(PointerEventData eventData) {
		view.localization ();
		view.left.DOComplete ();
		view.left.DOFade (0.0f, 0.2f);
		view.right.DOComplete ();
		view.right.DOFade (0.0f, 0.2f);
		view.background.DOComplete ();
		view.background.DOFade (0.8627451f, 0.25f);

		view.funcs.gameObject.Actively ();
		// Every press starts with the handle at -150, inside the back band, so a release without
		// dragging selects nothing.
		view.select_handle.setAnchoredPositionY (-150);
		dragHandle (eventData);
	}

	public void select(PointerEventData eventData) {
		// isBack is not tested here. A handle in the back band, like any position outside the
		// bands, falls to the final else and only closes the list.
		float offset = view.select_handle.anchoredPosition.y;
		if (isHome (offset)) {
			if (onBackHome != null) {
				onBackHome ();
			}
			waiting ();
		} else if (isRestart (offset)) {
			if (onRestartGame != null) {
				onRestartGame ();
			}
			waiting();
		} else if (isMusic (offset)) {
			// The setting is toggled before it is read, so the audio manager receives the new
			// value. The entry's label text changes only when localization runs on the next
			// awaken.
			GameGlobalData.Get ().toggleMusic ();
			AudioMgr.Get().setMusic(GameGlobalData.Get ().setting.is_music);
			waiting();
		} else if (isSound (offset)) {
			GameGlobalData.Get ().toggleAudioEffect ();
			AudioMgr.Get().setAudio(GameGlobalData.Get ().setting.is_sound_effect);
			waiting();
		} else if (isTools (offset)) {
			GameGlobalData.Get ().toggleTools ();
			view.refresh ();
			waiting();
		}else {
			waiting ();
		}
	}

	public void waiting() {
		view.left.DOComplete ();
		view.left.DOFade (200.0f / 255.0f, 0.2f);
		view.right.DOComplete ();
		view.right.DOFade (200.0f / 255.0f, 0.2f);
		view.background.DOComplete ();
		view.background.DOFade (0, 0.8f);
		
		view.funcs.gameObject.UnActively ();
	}

	public void dragHandle(PointerEventData eventData) {
		float offset = view.select_handle.anchoredPosition.y;
		// The branches are empty. The chain's effect is the highlight left by the first matching
		// isX call, with later tests skipped.
		if (isBack (offset)) {
		} else if (isHome (offset)) {
		} else if (isRestart (offset)) {
		} else if (isMusic (offset)) {
		} else if (isSound (offset)) {
		} else if (isTools (offset)) {
		}
	}

	public override void show(bool anim = false, float duration = 0f) {
		view.localization ();
		view.awaken_left.Actively ();
		view.awaken_right.Actively ();
		waiting ();
	}

	public override void hide(bool anim = false, float duration = 0f) {
		view.awaken_left.UnActively ();
		view.awaken_right.UnActively ();
	}


	public bool isBack(float offset) {
		disableNode ();
		// Back's band runs from -270 to -120. Every entry uses the same shape, 120 below and 30
		// above its start, so the bands sit 150 apart: home -420 to -270, restart -570 to -420,
		// music -720 to -570, sound -870 to -720, tools -1020 to -870.
		int start = -150;
		int upper = start + 30;
		int lower = start - 120;

		if (offset.InRangeR (lower, upper)) {
			view.back.setAlpha (1.0f);
			return true;
		} else {
			return false;
		}
	}

	public bool isHome(float offset) {
		disableNode ();
		int start = -300;
		int upper = start + 30;
		int lower = start - 120;

		if (offset.InRangeR (lower, upper)) {
			view.home.setAlpha (1.0f);
			return true;
		} else {
			return false;
		}
	}

	public bool isRestart(float offset) {
		disableNode ();
		int start = -450;
		int upper = start + 30;
		int lower = start - 120;

		if (offset.InRangeR (lower, upper)) {
			view.restart.setAlpha (1.0f);
			return true;
		} else {
			return false;
		}
	}

	public bool isMusic(float offset) {
		disableNode ();
		int start = -600;
		int upper = start + 30;
		int lower = start - 120;

		if (offset.InRangeR (lower, upper)) {
			view.music.setAlpha (1.0f);
			return true;
		} else {
			return false;
		}
	}

	public bool isSound(float offset) {
		disableNode ();
		int start = -750;
		int upper = start + 30;
		int lower = start - 120;

		if (offset.InRangeR (lower, upper)) {
			view.sound.setAlpha (1.0f);
			return true;
		} else {
			return false;
		}
	}

	public bool isTools(float offset) {
		disableNode ();
		int start = -900;
		int upper = start + 30;
		int lower = start - 120;

		if (offset.InRangeR (lower, upper)) {
			view.tools.setAlpha (1.0f);
			return true;
		} else {
			return false;
		}
	}

	public void disableNode() {
		float opacity = 0.4f;
		view.back.setAlpha (opacity);
		view.home.setAlpha (opacity);
		view.restart.setAlpha (opacity);
		view.music.setAlpha (opacity);
		view.sound.setAlpha (opacity);
		view.tools.setAlpha (opacity);
	}

}
