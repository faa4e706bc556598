/*
 * A pause overlay whose topbar slides down into view at y 0 or back up to y 150, with exit, replay
 * and music buttons on the bar and a cancel button outside it. Each button forwards to the bound
 * IHandler and does nothing once unbind has cleared it. is_show records the last requested state
 * and is set before any slide tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GameKit;

public class PauseTopbarView : UIView {

	public bool is_show;

	public interface IHandler {
		void onPause();
		void offPause();
		void onRestartGame();
		void onMusic();
		void onExitGameplay();
	}

	public Button exit;
	public Button replay;
	public Button music;
	public Button cancel;
	public RectTransform tools;

	public IHandler handler;

	public override void init() {
		root = AssetsMgr.Get ().cache.getObject ("ui/PauseTopbarView").Instance ().GetComponent<RectTransform> ();

		tools = root.Find ("topbar").GetComponent<RectTransform> ();
		exit = tools.Find ("exit").GetComponent<Button> ();
		exit.onClick.AddListener (exitGameplayHandler);
		replay = tools.Find ("replay").GetComponent<Button> ();
		replay.onClick.AddListener (replayHandler);
		music = tools.Find ("music").GetComponent<Button> ();
		music.onClick.AddListener (musicHandler);

		cancel = root.Find ("cancel").GetComponent<Button> ();
		cancel.onClick.AddListener (cancelHandler);

		// The bar starts parked off the top at y 150 without animation, so the overlay opens
		// hidden.
		hide (false, 0.56f);
	}

	public override void autoLayout() {
		if (root == null)
			return;
		root.Reset ().setAnchor (UIAnchor.StretchStretch)
			.setPivot (UIPivot.MiddleCenter).setPadding (0, 0, 0, 0);
	}

	public void show(bool anim = false, float duration = 0.56f) {
		// Stopping the current slide first lets show and hide reverse each other mid-tween.
		tools.DOKill ();
		is_show = true;
		if (anim) {
			tools.DOAnchorPos (new Vector2(0, 0), duration);
		} else {
			tools.anchoredPosition = new Vector2 (0, 0);
		}
	}

	public void hide(bool anim = false, float duration = 0.56f) {
		tools.DOKill ();
		is_show = false;
		if (anim) {
			tools.DOAnchorPos (new Vector2(0, 150), duration);
		} else {
			tools.anchoredPosition = new Vector2(0, 150);
		}
	}

	public void bind(IHandler handler) {
		this.handler = handler;
	}

	public void unbind() {
		this.handler = null;
	}

	public void replayHandler() {
		if (handler != null) {
			// Restart runs before offPause, so the handler resumes a game that has already been
			// reset.
			handler.onRestartGame ();
			handler.offPause ();
		}
	}

	public void musicHandler() {
		if (handler != null) {
			handler.onMusic ();
		}
	}

	public void exitGameplayHandler() {
		if (handler != null) {
			handler.onExitGameplay ();
		}
	}

	public void cancelHandler() {
		if (handler != null) {
			handler.offPause ();
		}
	}
}
