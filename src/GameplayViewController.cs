/*
 * Drives the gameplay HUD and acts as the view's IHandle, passing skip clicks to the onSkipSlider
 * callback. It keeps the colour strip as a stack of node objects laid out over fixed slots. It
 * also tweens a shown score toward the real one and fills or drains the power gauge. show resets
 * the strip, score and skip button and shows a banner ad before activating the view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using GameKit;
using DG.Tweening;

public partial class GameplayViewController : UIController, GameplayView.IHandle
{
	
	public GameplayView view;
	
	
	
	
	
	public Callback onSkipSlider;
	
	
	
	
	
	public List<PointInfo> points;
	
	public Stack <GameObject> nodes;

	public int score;
	public int tmp_score;

	public Tweener update_tweener;
	
	public override void init ()
	{
		
		view = createMainView<GameplayView> ();

		view.bind(this);

		
		nodes = new Stack<GameObject> ();
		
		
		points = new List<PointInfo>();
		// Slots are indexed by age in playAnim, and index 0 is also where pushColor places a new
		// node. The last slot has size 0, so the fifth newest node shrinks away, then is destroyed
		// at the next layout once it becomes sixth.
		points.Add (new PointInfo(220, -22, 53));
		points.Add (new PointInfo(120, -6, 82));
		points.Add (new PointInfo(0, 0, 110));
		points.Add (new PointInfo(-105, -17, 56));
		points.Add (new PointInfo(-150, -45, 0));
		
	}


	public void reset()
	{
		
		while(nodes.Count > 0)
		{
			
			GameObject node = nodes.Pop();
			node.Destroy();
			
		}

		score = tmp_score = 0;

		setSkipCount (0);
		
		setLabel ("· 0 ·");

	}
	
	

	
	public void skipSlider()
	{
		
		if (onSkipSlider != null) {
			
			onSkipSlider();
			
		}
		
	}


	public void setLabel(string str, float time = 0)
	{

		// Clearing the text first makes DOText type str in from empty over time seconds.
		view.score.text = string.Empty;
		view.score.DOText(str, time);
		
	}
	
	public void setSkipCount(int count)
	{
		
		if( count > 0 )
		{
			
			view.skip.gameObject.Actively();
			view.skip_counter.text = count.ToString ();
			
		}
		else
		{
			
			view.skip.gameObject.UnActively();
			
		}
		
	}


	public void setScore(int number)
	{


		score = number;
		

		// Completing the running tween snaps tmp_score to its old target, so the new tween starts
		// from the last set score and not from a midway value.
		if( update_tweener != null )
		{
			DG.Tweening.TweenExtensions.Complete(update_tweener);
		}



		// Counts tmp_score from its current value up to score over 0.6 s, redrawing the label each
		// step; for example, going from 40 to 55 shows the integers in between.
		update_tweener = DOTween.To(() => {return tmp_score;}, (int end) => {tmp_score = end;}, score, 0.6f).OnUpdate(updateScore);
		
	}

	public void updateScore()
	{

		view.score.text = string.Format("· {0} ·", tmp_score);
	}
	


	public void pushColor(Color color)
	{
		
		GameObject node = AssetsMgr.Get().cache.getObject ("ui/ColorNode").Instance ();
		RectTransform tmp_root = node.GetComponent<RectTransform>();
		
		node.GetComponent<Image>().color = color;
		
		view.colors.AddChild(node.transform);
		
		
		tmp_root.Reset ();

		tmp_root.anchoredPosition = new Vector2 (points [0].offset_x, points [0].offset_y);
		tmp_root.sizeDelta = Vector2.zero;

		
		
		nodes.Push(node);
		
		
		playAnim ();
		
		
	}



	/// <summary>
	/// Lays the strip out from the stack, newest first: the k-th newest node moves to points[k],
	/// and a node past the last slot is destroyed.
	/// </summary>
	public void playAnim()
	{

		GameObject[] list = nodes.ToArray();
		// ToArray lists the top of the stack first, so list[i] is the i-th newest node; pushing
		// from the oldest to the newest rebuilds the stack in its original order, without the
		// destroyed nodes.
		nodes.Clear();

		for(int i = list.Length - 1; i >= 0; i --)
		{

			if( i >= points.Count )
			{
				list[i].Destroy();
				continue;
			}

			nodes.Push(list[i]);

			RectTransform tmp_root = list[i].GetComponent<RectTransform>();
			tmp_root.DOKill();
			tmp_root.DOAnchorPos(new Vector2(points[i].offset_x, points[i].offset_y), 0.3f);
			tmp_root.DOSizeDelta(new Vector2(points[i].size, points[i].size), 0.3f);

		}

	}


	/// <summary>
	/// Skip: the node of the next colour, the third newest, goes before the new colour is pushed.
	/// </summary>
	public void popColor()
	{

		GameObject newest = nodes.Pop();
		GameObject second = nodes.Pop();

		// Requires at least three nodes. No layout runs here, so the gap closes only when the next
		// pushColor calls playAnim.
		nodes.Pop().Destroy();

		nodes.Push(second);
		nodes.Push(newest);

	}


	/// <summary>
	/// Undo: the newest node goes, so the strip shows the snake's queue rolled back.
	/// </summary>
	public void undoColor()
	{

		nodes.Pop().Destroy();

		playAnim();

	}


	public void setPower(float power)
	{

		view.power.DOFillAmount(power, 0.5f);
		
	}


	public void usePower()
	{
		
		view.power.DOKill();
		view.power.DOFillAmount(0, 0.5f);
		
	}



	public override void show (bool anim = false, float duration = 0)
	{
		
		reset();
		


		showAds();



		view.localization();
		

		view.root.gameObject.Actively ();
		
	}
	public override void hide (bool anim = false, float duration = 0)
	{

		view.root.gameObject.UnActively ();
		

		hideAds();

	}


	public void showAds()
	{

		Heyzap.HZBannerAd.ShowWithOptions (new Heyzap.HZBannerShowOptions(){Position = "bottom"});

	}
	
	public void hideAds()
	{
		
		Heyzap.HZBannerAd.Hide ();

	}






	public class PointInfo
	{
		
		public float offset_x;
		public float offset_y;
		public float size;
		
		public PointInfo(float offset_x, float offset_y, float size)
		{
			
			this.offset_x = offset_x;
			this.offset_y = offset_y;
			this.size = size;
			
		}
		
	}
	
}
