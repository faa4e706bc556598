/*
 * Controller behind SettingsView. Every button action returns early while the controller is
 * locked. Otherwise it flips the matching global setting, pushes audio changes to the audio
 * manager and redraws the view's labels. Language and night-mode changes also go out to all GUI
 * through GUIMgr.
 */
using DG;
using DG.Tweening;
using GameKit;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SettingsViewController : UIController, SettingsView.IHandle
{
	public SettingsView view;

	public Callback onClose;

  public override void init(){
      base.init();
      this.view = this.createMainView<SettingsView>();
      this.view.bind(this);
      // Enabled straight after binding, so the buttons work as soon as the controller is
      // initialised.
      this.enable();
  }

  /// <summary>
  /// Relocalizes before showing, since the language may have changed while hidden. It also resets
  /// the panel to the origin.
  /// </summary>
  public override void show(bool anim = false, float duration = 0){
    this.view.localization();
    this.view.root.gameObject.Actively();
    this.view.root.anchoredPosition = new Vector2(0, 0);
  }

  public override void hide(bool anim = false, float duration = 0){
    this.view.root.gameObject.UnActively();
  }

	public void setLanguage()
	{
		if(this.locked)
		{
			return;
		}
    GameGlobalData.Get().toggleLanguage();
    this.view.refresh();
    GUIMgr.Get().localization();
  }

	public void setNight()
	{
    if(this.locked)
    {
      return;
    }
    GameGlobalData.Get().toggleNightMode();
    this.view.refresh();
    GUIMgr.Get().colour();
  }

	public void setSave()
	{
		if(this.locked)
		{
			return;
		}
    GameGlobalData.Get().toggleAutoSave();
    this.view.refresh();
	}

	public void setAudio()
	{
		if(this.locked)
		{
			return;
		}
    GameGlobalData.Get().toggleAudioEffect();
    // The new flag is read back after the toggle and passed to the audio manager, so sound follows
    // the stored setting.
    AudioMgr.Get().setAudio(GameGlobalData.Get().setting.is_sound_effect);
    this.view.refresh();
	}

	public void setMusic()
	{
		if(this.locked)
		{
			return;
		}
    GameGlobalData.Get().toggleMusic();
    AudioMgr.Get().setMusic(GameGlobalData.Get().setting.is_music);
    this.view.refresh();
  }

	public void setGuide()
	{
		if(this.locked)
		{
			return;
		}
    GameGlobalData.Get().toggleGuide();
    this.view.refresh();
	}

  /// <summary>
  /// Runs the onClose callback before destroying the view, so the callback can still reach it.
  /// </summary>
  public void close(){
    if(this.locked){
      return;
    }
    if(this.onClose != null){
      this.onClose();
    }
    this.view.destroy();
  }
}
