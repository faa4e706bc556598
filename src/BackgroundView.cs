/*
 * Builds the full-screen background panel from a cached prefab and tints its Image for day or
 * night mode. init calls colour once, and autoLayout stretches the panel over its parent and moves
 * it to the first sibling, so it draws behind the other views.
 */
using UnityEngine;
using UnityEngine.UI;
using GameKit;

public class BackgroundView : UIView
{
	
	public Image bg;
	
	
	
	
	
	
	
	

	
	public override void init ()
	{
		
		
		root = AssetsMgr.Get().cache.getObject("ui/views/BackgroundView").Instance().GetComponent<RectTransform>();

		bg = root.GetComponent<Image>();

		
		
		colour ();
		
		
	}

	
	public override void colour()
	{
		if( GameGlobalData.Get().setting.is_night_mode == true )
		{
			
			bg.setColor(ColorExten.Night.Background());
			
		}
		else
		{
			
			bg.setColor(ColorExten.Day.Background());
			
		}

		
		
	}




	public override void autoLayout ()
	{
		
		if (root == null) {
			
			return;
			
		}
		
		
		
		
		
		
		
		root.Reset();
		root.setAnchor (UIAnchor.StretchStretch).setPivot(UIPivot.MiddleCenter).setLeft (0).setRight (0).setTop (0).setBottom (0).setDepth(300);
		root.SetAsFirstSibling();



		
	}

	
	
	
	

}
