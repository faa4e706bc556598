/*
 * Shows the developer panel: a localized message and three buttons, two opening fixed profile
 * pages and one opening the app's rating link. init finds each child by name under the cached
 * prefab, wires the click handlers, then fills in the text and tints it for day or night mode.
 */
using UnityEngine;
using UnityEngine.UI;

using GameKit;

public class DeveloperView : UIView 
{
	
	public Text say;
	public Button twitter;
	public Button sina;
	public Button like;
	
	
	
	public override void init ()
	{
		
		root = AssetsMgr.Get().cache.getObject("ui/views/DeveloperView").Instance().GetComponent<RectTransform>();


		// Child names must match the prefab exactly: Find returns null for a missing child, and
		// the GetComponent call on it would then throw.
		say = root.Find ("say").GetComponent<Text>();


		twitter = root.Find ("twitter").GetComponent <Button>();
		twitter.onClick.AddListener(followTwitter);


		sina = root.Find ("sina").GetComponent <Button>();
		sina.onClick.AddListener(followSina);


		like = root.Find ("like").GetComponent <Button>();
		like.onClick.AddListener(likeGame);
		

		localization();

		colour();
		
	}




	public override void autoLayout()
	{
		
		if (root == null) {
			
			return;
			
		}
		
		
		root.Reset();
		
		
		root.setAnchor(UIAnchor.StretchCenter).setPivot(UIPivot.MiddleCenter).setWidth(1242);
		
	}

	
	
	public override void colour()
	{
		
		if( GameGlobalData.Get().setting.is_night_mode == true )
		{
			say.setColor(ColorExten.Night.Text());
		}
		
		else
		{
			say.setColor(ColorExten.Day.Text());
		}
		
	}


	public override void localization()
	{
		
		say.text = LocalizationMgr.Get().load("ui/Label_Developer_Say");
		
	}



	public void followTwitter()
	{

		Application.OpenURL ("https://twitter.com/example_developer");

	}

	public void followSina()
	{
		
		Application.OpenURL ("http://www.weibo.com/u/0000000000");
		
	}

	
	public void likeGame()
	{
		
		Application.OpenURL (AppInformation.RateUrl);
		
	}
	
}
