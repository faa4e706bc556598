/*
 * Controls the tutorial overlay: it shows, moves and hides the pointer, types the tip text in over
 * 1.25 s, and places the tip below the pointer. hide only deactivates the pointer and the tip, not
 * the whole view.
 */
using UnityEngine;

using GameKit;

using DG.Tweening;

public class GuideViewController : UIController
{
	
	
	
	public GuideView view;
	
	
	public Tweener pointer_tweener;
	
	
	public override void init ()
	{
		
		base.init ();
		
		
		view = createMainView <GuideView>();
		
	}
	
	
	
	
	public override void hide (bool anim = false, float duration = 0)
	{
		
		
		hidePointer();
		hideTip ();
		
	}
	
	
	
	public void showPointer()
	{
		
		view.pointer.gameObject.Actively();
		
	}
	
	
	public void movePointer(Vector2 pos)
	{
		
		
		if (pointer_tweener != null) {
			
			pointer_tweener.Kill ();
			pointer_tweener = null;
			
		}
		
		
		
		view.pointer.position = pos;
		
		
		
	}
	
	
	
	
	
	
	public void setPointerAnim(Vector2 pos_start, Vector2 pos_end)
	{

		view.pointer.position = pos_start;
		// Loops without end, moving from pos_start to pos_end each second; the tweener is kept so
		// movePointer can kill it.
		pointer_tweener = view.pointer.DOMove (pos_end, 1).SetLoops(-1);
		
		
	}
	
	
	
	public void hidePointer()
	{
		
		view.pointer.gameObject.UnActively();
		
	}
	
	
	
	
	public void showTip(string label)
	{
		
		view.tip.root.gameObject.Actively();
		
		
		view.tip.text.text = string.Empty;
		view.tip.text.DOText (label, 1.25f);
		
		
		
	}
	
	
	public void moveTip()
	{
		
		
		
		
		Vector3 pos = view.pointer.localPosition;
		
		// The tip is centred horizontally and placed 160 units below the pointer, in local
		// coordinates.
		pos.x = 0;
		pos.y -= 160;
		
		
		
		
		
		
		view.tip.root.localPosition = pos;
		
		
		
	}
	
	
	
	
	
	public void hideTip()
	{
		
		view.tip.root.gameObject.UnActively();
		
		
	}
	
	
	
}
