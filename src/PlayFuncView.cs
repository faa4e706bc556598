 /*
  * Builds the function menu from its prefab: two side strips that take pointer down, up and drag
  * events, a backdrop, and a funcs panel of labelled entries with a select handle. Pointer events
  * go straight to the bound IHandle, while drags also move the handle themselves before notifying
  * it. Labels combine localized names with the current setting state, and refresh shows or hides
  * the strip images according to the tools setting.
  */
 using UnityEngine;
using UnityEngine.UI;
using GameKit;
using UnityEngine.EventSystems;
using DG.Tweening;

public class PlayFuncView : UIView {

	public Image background;
	public GameObject awaken_left;
	public Image left;
	public GameObject awaken_right;
	public Image right;

	public RectTransform funcs;

	public RectTransform select_handle;

	public Text back;
	public Text home;
	public Text restart;
	public Text music;
	public Text sound;
	public Text tools;

	public interface IHandle {
		void awaken(PointerEventData eventData);
		void dragHandle(PointerEventData eventData);
		void select(PointerEventData eventData);
	}

	public IHandle handler;

	public override void init() {
		root = AssetsMgr.Get ().cache.getObject ("ui/views/PlayFuncView").Instance ().GetComponent<RectTransform> ();
		background = root.Find ("background").GetComponent<Image> ();
		awaken_left = root.Find ("left").gameObject;
		left = awaken_left.transform.Find ("Image").GetComponent<Image> ();
		// Both strips register the same three handlers, so either side opens and drives the same
		// menu.
		UIEventListener.Get (awaken_left).onPointerDown += handleAwaken;
		UIEventListener.Get (awaken_left).onPointerUp += handleSelect;
		UIEventListener.Get (awaken_left).onDrag += handleDrag;

		awaken_right = root.Find ("right").gameObject;
		right = awaken_right.transform.Find ("Image").GetComponent<Image> ();
		UIEventListener.Get (awaken_right).onPointerDown += handleAwaken;
		UIEventListener.Get (awaken_right).onPointerUp += handleSelect;
		UIEventListener.Get (awaken_right).onDrag += handleDrag;

		funcs = root.Find ("funcs").GetComponent<RectTransform> ();
		select_handle = funcs.Find ("select").GetComponent<RectTransform> ();

		back = funcs.Find ("back").GetComponent<Text> ();
		home = funcs.Find ("home").GetComponent<Text> ();
		restart = funcs.Find ("restart").GetComponent<Text> ();
		music = funcs.Find ("music").GetComponent<Text> ();
		sound = funcs.Find ("sound").GetComponent<Text> ();
		tools = funcs.Find ("tools").GetComponent<Text> ();

		// refresh and colour must run after all the lookups above, since they touch left and
		// right; localization needs the six entry labels.
		refresh ();
		colour ();
		localization ();
	}

	public override void localization() {
		back.text = LocalizationMgr.Get ().load ("ui/Label_Back");
		home.text = LocalizationMgr.Get ().load ("ui/Label_Home");
		restart.text = LocalizationMgr.Get ().load ("ui/Label_Restart");

		// Each label is a localized name followed directly by its state word, such as the music
		// label plus the on or off text. The setting is read at call time, so the text is current
		// only after localization runs again.
		string music_flag = GameGlobalData.Get ().setting.is_music ? LocalizationMgr.Get ().load ("ui/Toggle_On") 
						: LocalizationMgr.Get ().load ("ui/Toggle_Off");
		music.text = LocalizationMgr.Get ().load ("ui/Label_Music") + music_flag;
		
		string sound_flag = GameGlobalData.Get ().setting.is_sound_effect ? LocalizationMgr.Get ().load ("ui/Toggle_On") 
						: LocalizationMgr.Get ().load ("ui/Toggle_Off");
		sound.text = LocalizationMgr.Get ().load ("ui/Label_Sound") + sound_flag;
		
		string tools_flag = GameGlobalData.Get ().setting.is_hide_tools ? LocalizationMgr.Get ().load ("ui/Toggle_Hide") 
						: LocalizationMgr.Get ().load ("ui/Toggle_Show");
		tools.text = LocalizationMgr.Get ().load ("ui/Label_Tools") + tools_flag;
	}

	public void refresh() {
		if (GameGlobalData.Get ().setting.is_hide_tools) {
			// Only the strip images are switched off. awaken_left and awaken_right stay active, so
			// the strips still accept presses while invisible.
			left.gameObject.UnActively ();
			right.gameObject.UnActively ();
		} else {
			left.gameObject.Actively();
			right.gameObject.Actively();
		}
	}

	public override void colour() {
		if (GameGlobalData.Get ().setting.is_night_mode) {
			left.setColor (ColorExten.Night.Image());
			right.setColor (ColorExten.Night.Image());
		} else {
			left.setColor (ColorExten.Day.Image());
			right.setColor (ColorExten.Day.Image());
		}
	}

	public override void autoLayout() {
		if (root == null)
			return;
		root.Reset ().setAnchor (UIAnchor.StretchStretch).setPivot (UIPivot.MiddleCenter)
			.setTop (0).setLeft (0).setRight (0).setHeight (0);
		
		root.setDepth (-100);
	}

	#region event
	public void handleAwaken(PointerEventData eventData) {
		if (handler != null) {
			handler.awaken (eventData);
		}
	}

	public void handleSelect(PointerEventData eventData) {
		if (handler != null) {
			handler.select (eventData);
		}
	}

	public void handleDrag(PointerEventData eventData) {
		// Pointer movement is scaled by the parent's getScaleHeight factor before it is added. The
		// result is then limited with -930 and -120, the span the controller's entry bands cover,
		// from back at the top to tools at the bottom.
		select_handle.addAnchoredPositionY (eventData.delta.y * parent.getScaleHeight ());
		float offset = select_handle.anchoredPosition.y.Limit (-930, -120);
		select_handle.setAnchoredPositionY (offset);
		
		if (handler != null) {
			handler.dragHandle (eventData);
		}
	}
	#endregion
}
