/*
 * A full-screen Image covers the screen in the day or night background colour, and its controller
 * fades that cover in and out. flash fades to opaque in 0.38 s, holds there, then fades back to
 * transparent between 0.68 s and 1.14 s.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GameKit;

public class MaskView : UIView {
	public Image mask;

	public override void init() {
		root = AssetsMgr.Get ().cache.getObject ("ui/views/MaskView").Instance ().GetComponent<RectTransform> ();
		mask = root.GetComponent<Image> ();
		mask.setAlpha (1.0f);
		colour ();
	}

	public override void autoLayout() {
		if (root == null)
			return;
		root.Reset ().setAnchor (UIAnchor.StretchStretch)
			.setPivot (UIPivot.MiddleCenter).setPadding (0, 0, 0, 0);
	}

	public override void colour() {
		if (GameGlobalData.Get ().setting.is_night_mode) {
			mask.setColor (ColorExten.Night.Background());
		} else {
			mask.setColor (ColorExten.Day.Background());
		}
	}
}

public class MaskViewController : UIController {
	public MaskView view;

	public override void init() {
		base.init ();
		view = this.createMainView<MaskView> ();
	}

	public void flash() {
		// Killing running mask tweens first keeps an earlier flash or show from fighting the new
		// sequence. Both fades start now, and the second is held back by its delay.
		view.mask.DOKill ();
		view.mask.DOFade (1.0f, 0.38f);
		view.mask.DOFade (0.0f, 0.46f).SetDelay(0.68f);
	}

	public override void show(bool anim = false, float duration = 0f) {
		if (anim) {
			// An unfinished mask fade is completed first, so it cannot drive alpha against this one.
			view.mask.DOComplete ();
			view.mask.DOFade (1.0f, 1.0f);
		} else {
			view.mask.setAlpha (1.0f);
		}
	}

	public override void hide(bool anim = false, float duration = 0f) {
		if (anim) {
			view.root.DOComplete ();
			view.mask.DOFade (0.0f, 1.0f);
		} else {
			view.mask.setAlpha (0.0f);
		}
	}
}
