/*
 * Builds the panel from its prefab and finds each button by child name. localization builds every
 * label from a localized template filled with the current state text. setButton then sizes the
 * underline and colours the icon to match. colour and refresh both come down to localization, so
 * any state change only needs one redraw call.
 */
using GameKit;
using UnityEngine;

/// <summary>
/// Settings panel with six buttons; every click goes to the bound IHandle, which flips the setting
/// and calls refresh to redraw the labels.
/// </summary>
public class SettingsView : UIView
{
	/// <summary>
	/// Optional. If no handler is bound, clicks still play the click sound but change nothing.
	/// </summary>
	public SettingsView.IHandle handle;

	public UnityEngine.UI.Button language;

	public UnityEngine.UI.Button music;

	public UnityEngine.UI.Button effect;

	public UnityEngine.UI.Button guide;

	public UnityEngine.UI.Button night_mode;

	public UnityEngine.UI.Button save_game;

  public override void init(){
		this.root = AssetsMgr.Get().cache.getObject("ui/views/SettingsView").Instance().GetComponent<RectTransform>();

		this.music = this.root.Find("music").GetComponent<UnityEngine.UI.Button>();
		this.music.onClick.AddListener(this.musicHandle);
		this.effect = this.root.Find("effect").GetComponent<UnityEngine.UI.Button>();
		this.effect.onClick.AddListener(this.audioHandle);
		this.guide = this.root.Find("guide").GetComponent<UnityEngine.UI.Button>();
		this.guide.onClick.AddListener(this.guideHandle);
		this.language = this.root.Find("language").GetComponent<UnityEngine.UI.Button>();
		this.language.onClick.AddListener(this.languageHandle);
		this.night_mode = this.root.Find("night_mode").GetComponent<UnityEngine.UI.Button>();
		this.night_mode.onClick.AddListener(this.nightHandle);
		this.save_game = this.root.Find("save_game").GetComponent<UnityEngine.UI.Button>();
		this.save_game.onClick.AddListener(this.saveHandle);
    // colour already calls localization through refresh, so labels are built twice on init.
    this.colour();
    this.localization();
  }

  /// <summary>
  /// Keeps a fixed width of 1242, the same width UIPageView uses for its pages.
  /// </summary>
  public override void autoLayout(){
    if(this.root == null){
      return;
    }
    this.root.Reset()
    .setAnchor(UIAnchor.StretchCenter)
    .setPivot(UIPivot.MiddleCenter)
    .setWidth(1242f);
  }

  public void refresh(){
    this.localization();
	}

  public override void colour(){
    base.colour();
    this.refresh();
  }

  /// <summary>
  /// Expects child objects named "line", "Text" and "icon". The underline is 100 wider than the
  /// label's preferred width, so a label of 220 gets a 320 line. A toggled icon uses the on colour,
  /// and others use the day or night colour.
  /// </summary>
  public void setButton(UnityEngine.UI.Button button, bool toggle = false)
  {
    UnityEngine.UI.Image line = button.gameObject.transform.Find("line").GetComponent<UnityEngine.UI.Image>();
    UnityEngine.UI.Text text = button.gameObject.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
    UnityEngine.UI.Image icon = button.gameObject.transform.Find("icon").GetComponent<UnityEngine.UI.Image>();
    line.rectTransform.setWidth(text.preferredWidth + 100f);
    if(toggle){
      icon.setColor(ColorExten.ToggleOn());
    }else if(GameGlobalData.Get().setting.is_night_mode){
      icon.setColor(ColorExten.Night.Image());
    }else{
      icon.setColor(ColorExten.Day.Image());
    }
  }

  /// <summary>
  /// Each label is set before setButton runs, so the underline width is measured from the new text.
  /// </summary>
  public override void localization(){
    string local_music = LocalizationMgr.Get().load("ui/Button_Music");
    string is_music = GameGlobalData.Get().setting.is_music ? LocalizationMgr.Get().load("ui/Toggle_On") : LocalizationMgr.Get().load("ui/Toggle_Off");
    UIExten.SetLabel(this.music, string.Format(local_music, is_music));
    this.setButton(this.music, GameGlobalData.Get().setting.is_music);

    string local_audio = LocalizationMgr.Get().load("ui/Button_Audio_Effect");
    string is_sound_effect = GameGlobalData.Get().setting.is_sound_effect ? LocalizationMgr.Get().load("ui/Toggle_On") : LocalizationMgr.Get().load("ui/Toggle_Off");
    UIExten.SetLabel(this.effect, string.Format(local_audio, is_sound_effect));
    this.setButton(this.effect, GameGlobalData.Get().setting.is_sound_effect);

    string local_language = LocalizationMgr.Get().load("ui/Button_Language");
    // The language button shows the current language's name and never uses the toggled icon
    // colour.
    string current_language = LocalizationMgr.Get().current_language.name;
    UIExten.SetLabel(this.language, string.Format(local_language, current_language));
    this.setButton(this.language, false);

    string local_guide = LocalizationMgr.Get().load("ui/Button_Guide");
    // The guide option is inverted: it reads On and shows the toggled colour while play.is_guided
    // is false.
    string is_guided = GameGlobalData.Get().play.is_guided ? LocalizationMgr.Get().load("ui/Toggle_Off") : LocalizationMgr.Get().load("ui/Toggle_On");
    UIExten.SetLabel(this.guide, string.Format(local_guide, is_guided));
    this.setButton(this.guide, !GameGlobalData.Get().play.is_guided);

    string local_night = LocalizationMgr.Get().load("ui/Button_Night_Mode");
    string current_night = GameGlobalData.Get().setting.is_night_mode ? LocalizationMgr.Get().load("ui/Toggle_On") : LocalizationMgr.Get().load("ui/Toggle_Off");
    UIExten.SetLabel(this.night_mode, string.Format(local_night, current_night));
    this.setButton(this.night_mode, GameGlobalData.Get().setting.is_night_mode);
    
    string local_save = LocalizationMgr.Get().load("ui/Button_Auto_Save_Game");
    string current_save = GameGlobalData.Get().setting.is_auto_save ? LocalizationMgr.Get().load("ui/Toggle_On") : LocalizationMgr.Get().load("ui/Toggle_Off");
    UIExten.SetLabel(this.save_game, string.Format(local_save, current_save));
    this.setButton(this.save_game, GameGlobalData.Get().setting.is_auto_save);
  }

  public void bind(SettingsView.IHandle handle)
  {
    this.handle = handle;
  }

  /// <summary>
  /// Each click handler plays the click sound first, then hands the action to the bound handler.
  /// </summary>
  public void languageHandle()
  {
      AudioMgr.Get().playEffect("click");
      if(this.handle != null)
      {
          this.handle.setLanguage();
      }
  }

  public void musicHandle()
  {
      AudioMgr.Get().playEffect("click");
      if(this.handle != null)
      {
          this.handle.setMusic();
      }
  }

  public void guideHandle()
  {
      AudioMgr.Get().playEffect("click");
      if(this.handle != null)
      {
          this.handle.setGuide();
      }
  }

  public void saveHandle()
  {
      AudioMgr.Get().playEffect("click");
      if(this.handle != null)
      {
          this.handle.setSave();
      }
  }

  public void nightHandle()
  {
      AudioMgr.Get().playEffect("click");
      if(this.handle != null)
      {
          this.handle.setNight();
      }
  }

  public void audioHandle()
  {
      AudioMgr.Get().playEffect("click");
      if(this.handle != null)
      {
          this.handle.setAudio();
      }
  }

	/// <summary>
	/// Implemented by SettingsViewController. Each method flips one setting.
	/// </summary>
	public interface IHandle
	{
		void setLanguage();

		void setMusic();

		void setAudio();

		void setGuide();

		void setNight();

		void setSave();
	}
}
