/*
 * Builds the in-game HUD: a top toolbar holding the colour strip, the power gauge, the score text
 * and a skip button with its counter, plus a bottom bar. Clicks on skip play a sound and are
 * forwarded through the bound IHandle, so the view never reaches its controller directly.
 */
using UnityEngine;
using UnityEngine.UI;
using GameKit;

public class GameplayView : UIView
{
	



	public Image top;
	public Image bottom;
	
	
	public RectTransform toolbar;
	public RectTransform colors;
	public RectTransform power_gauge;
	
	
	public Image power;
	
	public Text score;
	
	public Button skip;
	public Text skip_counter;
	

	public IHandle handle;


	public override void init ()
	{
		
		root = AssetsMgr.Get().cache.getObject("ui/views/GameplayView").Instance().GetComponent<RectTransform>();
		
		
		toolbar = root.Find ("toolbar").GetComponent<RectTransform>();
		top = toolbar.GetComponent<Image>();
		
		bottom = root.Find ("bottom").GetComponent<Image>();
		
		
		colors = toolbar.Find ("colors").GetComponent<RectTransform>();
		power_gauge = toolbar.Find ("power").GetComponent<RectTransform>();
		power = power_gauge.GetComponent<Image>();
		
		
		// Enlarges the power gauge by a quarter on every axis.
		power.rectTransform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
		
		
		
		
		
		score = toolbar.Find ("score").GetComponent<Text>();
		



		skip = toolbar.Find ("skip").GetComponent<Button>();
		skip.onClick.AddListener(skipHandle);
		skip_counter = skip.transform.Find ("skip_counter").GetComponent<Text>();





		colour ();




		
	}



	public override void colour()
	{

		base.colour ();


		// These fixed values are set after base.colour, so they hold in both day and night mode.
		top.setAlpha (0.12f);
		power.setColor (new Color(180f / 255f, 0f / 255f, 240f / 255f));
		bottom.setAlpha (0.12f);


	}


	public void bind(IHandle handle)
	{
		this.handle = handle;
	}


	public void skipHandle()
	{

		AudioMgr.Get().playEffect("click");

		
		// Until bind is called handle is null, and a click only plays the sound.
		if (handle != null)
		{
			
			handle.skipSlider();
			
		}

	}


	
	
	public override void autoLayout ()
	{
		
		if (root == null) {
			
			return;
			
		}
		
		
		
		root.Reset();
		
		root.setAnchor (UIAnchor.StretchCenter).setPivot (UIPivot.MiddleCenter).setTop (0).setLeft (0).setRight (0).setHeight (0);
	
	}

	
	public interface IHandle 
	{

		
		void skipSlider();

	}
	

	
}
