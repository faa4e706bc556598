/*
 * Builds the tutorial overlay, a pointer image and a tip box whose text and icon are wrapped in
 * the Tip struct, stretched over its parent. colour gives the tip text and icon the background
 * colour and the pointer and tip box the image colour, so the tip reads as background colour on an
 * image-coloured box in either day or night mode.
 */
using UnityEngine;

using GameKit;
using UnityEngine.UI;

public class GuideView : UIView 
{
	

	
	public RectTransform pointer;
	public Image img_pointer;
	
	public Image bg;
	
	public struct Tip
	{
		
		
		public RectTransform root;
		
		
		public Text text;
		public Image icon;
		
		
		
		/// <summary>
		/// The tip root must have children named "Text" and "icon"; the constructor looks them up
		/// at once.
		/// </summary>
		public Tip(RectTransform rect)
		{
			
			root = rect;
			
			text = rect.Find ("Text").GetComponent<Text>();
			icon = rect.Find ("icon").GetComponent<Image>();
			
		}
		
	}

	public Tip tip;
	
	
	
	
	
	
	
	

	
	public override void init ()
	{
		
		
		
		
		
		
		
		
		
		
		
		root = AssetsMgr.Get().cache.getObject("ui/views/GuideView").Instance().GetComponent<RectTransform>();




		pointer = root.Find ("pointer").GetComponent <RectTransform>();
		img_pointer = pointer.GetComponent <Image>();

		tip = new Tip(root.Find ("tip").GetComponent<RectTransform>());
		// bg is the tip box's own Image, not a full-screen background.
		bg = tip.root.GetComponent<Image>();



		
		
		colour ();
		
		
	}



	public override void colour()
	{
		
		
		if( GameGlobalData.Get().setting.is_night_mode == true )
		{
			
			
			tip.icon.setColor(ColorExten.Night.Background());
			tip.text.setColor(ColorExten.Night.Background());
			
			
			img_pointer.setColor(ColorExten.Night.Image());
			
			bg.setColor (ColorExten.Night.Image());
			
			
		}
		else
		{
			
			
			tip.icon.setColor(ColorExten.Day.Background());
			tip.text.setColor(ColorExten.Day.Background());

			
			img_pointer.setColor(ColorExten.Day.Image());
			
			bg.setColor (ColorExten.Day.Image());
			
		}
		
		
		
	}



	
	
	
	public override void autoLayout ()
	{
		
		if (root == null) {
			
			return;
			
		}
		
		
		
		
		
		
		
		
		
		
		root.Reset();
		
		
		root.setAnchor (UIAnchor.StretchStretch).setPivot (UIPivot.MiddleCenter).setPadding(0, 0, 0, 0);


	}
	


	
}
