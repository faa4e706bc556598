/*
 * Builds the title screen from the cached MainView prefab, finds its play button, cube and circle
 * sprite, and tints them from the day or night palette. setAlpha fades the cube material and the
 * circle together and records the value in alpha, which the controller reads when it spawns halos.
 * Pressing play sounds the click effect and forwards to the bound IHandle, if there is one.
 */
using UnityEngine;
using UnityEngine.UI;
using GameKit;

public class MainView : UIView {
	public Button play_game;
	public RectTransform cube;
	public Material mat_cube;
	public RectTransform view_logo;
	public SpriteRenderer circle;
	public float alpha;

	public interface IHandle {
		void startGame();
	}

	public IHandle handle;

	public override void init() {
		root = AssetsMgr.Get().cache.getObject ("ui/views/MainView").Instance ().GetComponent<RectTransform> ();
		play_game = root.Find ("play_game").GetComponent<Button> ();
		play_game.onClick.AddListener (startGameHandler);
		cube = root.Find ("cube").GetComponent<RectTransform> ();
		// The renderer's material is cached so colour and setAlpha can write its _Color directly.
		mat_cube = cube.GetComponent<MeshRenderer> ().material;
		circle = root.Find("circle").GetComponent<SpriteRenderer>();
		colour ();
	}

	public override void autoLayout() {
		if (root == null)
			return;
		root.Reset ().setAnchor (UIAnchor.StretchCenter)
			.setPivot (UIPivot.MiddleCenter).setWidth (1242);
	}

	public override void setAlpha(float alpha) {
		this.alpha = alpha;
		base.setAlpha (alpha);
		// The cube colour is taken from the current mode's palette on every call, so a fade keeps
		// the day or night tint and replaces only its alpha.
		Color color = new Color ();
		if (GameGlobalData.Get ().setting.is_night_mode) {
			color = ColorExten.Night.Cube ();
			color.a = alpha;

		} else {
			color = ColorExten.Day.Cube ();
			color.a = alpha;
		}
		circle.setAlpha (alpha);
		mat_cube.SetColor ("_Color", color);
	}

	public override void colour() {
		base.colour ();
		if (GameGlobalData.Get ().setting.is_night_mode) {
			mat_cube.SetColor ("_Color", ColorExten.Night.Cube());
			circle.setColor (ColorExten.Night.Reverse());
		} else {
			mat_cube.SetColor ("_Color", ColorExten.Day.Cube());
			circle.setColor (ColorExten.Day.Reverse());
		}
	}

	public override void localization() {
		play_game.SetLabel (LocalizationMgr.Get ().load ("ui/Button_Play"));
	}
	public override void destroy() {
		GameObject.Destroy (root.gameObject);
	}
	public void startGameHandler() {
		AudioMgr.Get ().playEffect ("click");
		if (handle != null) {
			handle.startGame ();
		}
	}

	public void bind(IHandle handle) {
		this.handle = handle;
	}
	
}
