/*
 * Drives the title screen. It binds itself as the MainView's handler, spins the cube every frame
 * and, on the fixed step, spawns expanding halo sprites behind the view's other children. All
 * three stop while the controller is locked, and startGame raises onStartGame only when it is
 * unlocked.
 */
using UnityEngine;
using DG.Tweening;
using GameKit;

public class MainViewController : UIController, MainView.IHandle {

	public Callback onStartGame;

	public MainView view;

	public float halo_timer;

	public override void init() {
		base.init ();
		// Starting above the 0.7 s period makes the first halo appear on the first unlocked fixed
		// step.
		halo_timer = 1.0f;
		view = this.createMainView<MainView> ();
		view.bind (this);
	}

	public override void update(float dt) {
		if (locked) {
			return;
		}
		view.cube.Rotate (-0.2f, -0.1f, 0);
	}

	public override void fixedUpdate(float dt) {
		if (locked) {
			return;
		}
		halo_timer += dt;
		if (halo_timer >= 0.7f) {
			halo_timer = 0.0f;

			RectTransform halo = AssetsMgr.Get ().cache.getObject ("ui/Halo").Instance ().GetComponent<RectTransform> ();
			SpriteRenderer halo_img = halo.GetComponent<SpriteRenderer>();
			if (GameGlobalData.Get ().setting.is_night_mode) {
				halo_img.setColor(ColorExten.Night.Image());
			} else {
				halo_img.setColor (ColorExten.Day.Image ());
			}

			view.root.AddChild (halo);
			halo.SetAsFirstSibling();
			halo.Reset ().setDepth(-100);
			halo_img.setAlpha(view.alpha);
			halo.eulerAngles = new Vector3(0, 0, -45);
			halo.localScale = new Vector3(50, 50, 50);
			halo.setPosition (view.cube.anchoredPosition);
			halo.DOScale (new Vector3(800, 800, 800), 7.0f).SetEase(Ease.InQuart);
			// The fade outlasts the 7 s scale by half a second. With a new halo every 0.7 s,
			// around ten or eleven halos can be alive at once, each destroyed when its own fade
			// ends.
			halo_img.DOFade (0, 7.5f).OnComplete (() => {
				GameObject.Destroy(halo.gameObject);
			});
		}
	}

	public void startGame() {
		if (locked) {
			return;
		}
		if (onStartGame != null) {
			onStartGame ();
		}
	}

	public override void show(bool anim = false, float duration = 0f) {
		view.root.SetAsLastSibling ();
		view.localization ();
		view.root.gameObject.Actively ();
		enable ();
	}

	public override void hide(bool anim = false, float duration = 0f) {
		view.root.gameObject.UnActively ();
		disable ();
	}

}
