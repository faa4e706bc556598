/*
 * Builds the shop panel from its prefab and caches its parts by child name. init runs
 * localization, colour and refresh in that order. init attaches listeners to the restore and buy
 * buttons only. Each handler plays the click sound and forwards to the bound IHandle if there is
 * one.
 */
using GameKit;
using UnityEngine;

/// <summary>
/// Shop panel. refresh always hides the getter and buy button and shows the Android warning
/// instead.
/// </summary>
public class ShopView : UIView
{
	public ShopView.IHandle handle;

	/// <summary>
	/// Recoloured on its own in colour, after the blanket pass.
	/// </summary>
	public UnityEngine.UI.Image getter;

	public UnityEngine.UI.Button buy;

	/// <summary>
	/// The image inside the buy button, which also gets its own colour.
	/// </summary>
	public UnityEngine.UI.Image find;

	public UnityEngine.UI.Button restore;

	public UnityEngine.UI.Text restore_text;

	public UnityEngine.UI.Text iap_name;

	public UnityEngine.UI.Text iap_des;

  public UnityEngine.UI.Text warning;
  public UnityEngine.UI.Image icon_warning;

  /// <summary>
  /// Children are looked up by fixed names: restore, getter, buy, name, des, icon_warning and
  /// warning. find is the "Image" child of buy.
  /// </summary>
  public override void init()
  {
      this.root = AssetsMgr.Get().cache.getObject("ui/views/ShopView").Instance().GetComponent<RectTransform>();
      this.restore = this.root.Find("restore").GetComponent<UnityEngine.UI.Button>();
      this.restore.onClick.AddListener(this.restoreHandler);
      this.restore_text = this.restore.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
      this.getter = this.root.Find("getter").GetComponent<UnityEngine.UI.Image>();
      this.buy = this.root.Find("buy").GetComponent<UnityEngine.UI.Button>();
      this.find = this.buy.transform.Find("Image").GetComponent<UnityEngine.UI.Image>();
      this.buy.onClick.AddListener(this.buySkipHandler);
      this.iap_name = this.root.Find("name").GetComponent<UnityEngine.UI.Text>();
      this.iap_des = this.root.Find("des").GetComponent<UnityEngine.UI.Text>();
      this.icon_warning = this.root.Find("icon_warning").GetComponent<UnityEngine.UI.Image>();
      this.warning = this.root.Find("warning").GetComponent<UnityEngine.UI.Text>();
      this.localization();
      this.colour();
      this.refresh();
  }

  /// <summary>
  /// Sets the product name, description, restore label and warning text from localization keys.
  /// </summary>
  public override void localization(){
    this.iap_name.text = LocalizationMgr.Get().load("ui/Button_IAP_Skip");
    this.iap_des.text = LocalizationMgr.Get().load("ui/Label_Tip_Skip");
    UIExten.SetLabel(this.restore, LocalizationMgr.Get().load("ui/Button_IAP_Restore"));
    this.warning.text = LocalizationMgr.Get().load("ui/Label_Android_Tip");
  }

  public void refresh(){
    this.getter.gameObject.UnActively();
    this.buy.gameObject.UnActively();
    this.warning.gameObject.Actively();
    this.icon_warning.gameObject.Actively();
  }

  /// <summary>
  /// Every image and text under the root gets the base day or night colour first. Getter and find
  /// are then recoloured so the blanket pass does not overwrite their specific colours. The restore
  /// label drops to half alpha in both modes.
  /// </summary>
  public override void colour(){
    UnityEngine.UI.MaskableGraphic[] images = this.root.gameObject.GetComponentsInChildren<UnityEngine.UI.MaskableGraphic>();
    if(GameGlobalData.Get().setting.is_night_mode){
      for (int i=0; i<images.Length; i++ )
      {
        images[i].setColor(ColorExten.Night.Image());
      }

      this.getter.setColor(ColorExten.Night.Getter());
      this.find.setColor(ColorExten.Night.Find());
      this.restore_text.setAlpha(0.5f);
    }else{
      for (int i = 0; i < images.Length; i++)
      {
          images[i].setColor(ColorExten.Day.Image());
      }

      this.getter.setColor(ColorExten.Day.Getter());
      this.find.setColor(ColorExten.Day.Find());
      this.restore_text.setAlpha(0.5f);
    }
		
  }

  /// <summary>
  /// Fixed width of 1242, matching the other panels and page width.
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

  /// <summary>
  /// Stores the handler that the click handlers forward to. With none bound, clicks only play the
  /// sound.
  /// </summary>
  public void bind(ShopView.IHandle handler)
  {
    this.handle = handler;
  }

  public void buySkipHandler()
  {
      AudioMgr.Get().playEffect("click");
      if(this.handle != null)
      {
          this.handle.buySkip();
      }
  }

  public void buyRemoveAdsHandler()
  {
      AudioMgr.Get().playEffect("click");
      if(this.handle != null)
      {
          this.handle.buyRemoveAds();
      }
  }

  public void buySupportUsHandler()
  {
      AudioMgr.Get().playEffect("click");
      if(this.handle != null)
      {
          this.handle.buySupport();
      }
  }

  public void restoreHandler()
  {
      AudioMgr.Get().playEffect("click");
      if(this.handle != null)
      {
          this.handle.restore();
      }
  }

  public void closeHandler()
  {
      AudioMgr.Get().playEffect("click");
      if(this.handle != null)
      {
          this.handle.close();
      }
  }

	public interface IHandle
	{
      void buySkip();
      void buyRemoveAds();
      void buySupport();
      void restore();
      void close();
	}
}
