/*
 * Owns the background view and, in fixed updates, spawns short-lived star sprites over it. Every
 * few seconds a batch of stars is placed at random, grown and faded in with DOTween, then shrunk
 * to zero and destroyed when that shrink completes. Each star is a nested object that instantiates
 * its own prefab and removes it in destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using GameKit;
using DG.Tweening;

public class BackgroundViewController : UIController
{
	
	
	public BackgroundView view;

	
	
	
	
	
	public Tweener current_tweener;
	
	public Color color;

	public float create_timer;
	public bool is_star;

	public override void init ()
	{
		
		base.init ();


		is_star = true;
		// Starting above the 6-second threshold makes the first batch spawn on the first fixed
		// update.
		create_timer = 10;
		
		view = createMainView<BackgroundView> ();

		
	}




	

	
	
	
	
	
	

	

	
	public override void fixedUpdate (float dt)
	{
		
		create_timer += dt;


		// create_timer counts up by dt; once it passes 6 a batch spawns and the timer is reset to
		// a random 0 to 4, so the next batch comes after roughly 2 to 6 seconds.
		if( create_timer > 6 && is_star == true )
		{

			// The integer Random.Range excludes its maximum, so a batch has 5 to 10 stars.
			int count = Random.Range(5, 11);

			for(int i = 0; i < count; i ++)
			{



				Star star = new Star();
				star.init();

				GameKit.UnityExten.AddChild(view.root, star.root);
				star.autoLayout();


				float pos_x = Random.Range (0, 750);
				float pos_y = Random.Range (0, -525);
				float size = Random.Range (5, 16);

				float delay = Random.Range (0, 2);
				float fade = Random.Range (0.4f, 1f);
				float long_time = Random.Range (delay + 4, delay + 8);
				float move_time = Random.Range (0.3f, 1f);






				star.root.anchoredPosition = new Vector2(pos_x, pos_y);

				star.root.DOSizeDelta(new Vector2(size, size), move_time);

				star.image.DOFade(fade, move_time).SetDelay(delay);


				star.root.DOSizeDelta(Vector2.zero, move_time).SetDelay(long_time).OnComplete(star.destroy);

			}

			create_timer = Random.Range (0f, 4f);
			
		}
		
		
		
		
		
	}
	
	
	
	public override void hide (bool anim = false, float duration = 0)
	{
		
		view.root.gameObject.UnActively ();
		
	}

	
	public override void show (bool anim = false, float duration = 0)
	{
		
		view.root.gameObject.Actively ();
		
	}




	public class Star : GameKit.IObject
	{
		
		
		
		
		public RectTransform root;
		
		
		
		public Image image;
		
		

		public GameObject obj { get; set; }
		
		public void init()
		{
			
			
			
			obj = AssetsMgr.Get().cache.getObject("ui/StarNode").Instance().gameObject;
			
			root = obj.GetComponent<RectTransform>();
			
			image = obj.GetComponent<Image>();
			
			
			
			
			
			
			root.sizeDelta = Vector2.zero;
			
			image.setAlpha(0);
			
		}
		
		
		public void autoLayout()
		{
			
			root.Reset();
			
			root.setAnchor(UIAnchor.TopLeft).setPivot(UIPivot.MiddleCenter);
			
		}
	

		
		public void destroy()
		{

			GameKit.UnityExten.Destroy(obj);
			
		}
		
		
	}
	

	

}
