/*
 * Shows a set of views as full-width pages that the user swipes left and right, with a row of dots
 * marking the current page. Pages sit in a circular ring of PageNode links. The current page rests
 * at x 0, and its neighbours wait at ±1242. Pointer and drag events on the root move the current
 * page and the neighbour it is heading toward. When the drag ends, handleEndDrag either tweens to
 * that neighbour or calls reset to slide back. Opacity comes from horizontal position: 1 at x 0,
 * falling to 0 at ±621.
 */
using System.Collections.Generic;
using DG;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameKit
{
	public class UIPageView : UIView
	{
		/// <summary>
		/// Ring of nodes in insertion order. addPage relinks every pre and next after each insert,
		/// so the first page's pre is the last page and the last page's next is the first.
		/// </summary>
		public List<UIPageView.PageNode> pages;

		/// <summary>
		/// The page the drag logic treats as centred. handleDrag and handleEndDrag reassign it as
		/// soon as a neighbour takes over, before the slide animation has finished.
		/// </summary>
		public UIPageView.PageNode current_page;

		public RectTransform page_numbers;

		/// <summary>
		/// One dot per page, appended in the same order as pages, so index i here matches pages[i].
		/// </summary>
		public List<UnityEngine.UI.Image> numbers;

		/// <summary>
		/// Becomes true only once the accumulated drag leaves the ±0.1 dead zone. While it is
		/// false, a pointer release is treated as a tap and snaps the pages back.
		/// </summary>
		public bool is_drag;

		/// <summary>
		/// Running total of horizontal movement, in pix2Inch units, since the drag began. Only used
		/// to decide when the dead zone has been left.
		/// </summary>
		public float drag_offset;

		/// <summary>
		/// Horizontal movement of the latest drag event, multiplied by the parent's getScaleWidth.
		/// handleDrag clamps it to a per-frame limit.
		/// </summary>
		public float drag;

		public float tmp_drag;

		public bool is_moving;

		public bool locked;
    /// <summary>
    /// The lists must exist before colour runs, because colour walks both of them. All five gesture
    /// callbacks go on the root's listener, so the whole page area is one swipe surface.
    /// </summary>
    public override void init()
    {
      this.pages = new List<UIPageView.PageNode>();
      this.numbers = new List<UnityEngine.UI.Image>();
      this.locked = false;
      this.root = AssetsMgr.Get().cache.getObject("ui/views/PageView").Instance().GetComponent<RectTransform>();
      this.page_numbers = this.root.Find("PageNumberView").GetComponent<RectTransform>();
      UIEventListener.Get(this.root.gameObject).onPointerDown += this.handlePointerDown;
      UIEventListener.Get(this.root.gameObject).onPointerUp += this.handlePointerUp;
      UIEventListener.Get(this.root.gameObject).onBeginDrag += this.handleBeginDrag;
      UIEventListener.Get(this.root.gameObject).onDrag += this.handleDrag;
      UIEventListener.Get(this.root.gameObject).onEndDrag += this.handleEndDrag;
      this.colour();
    }

    /// <summary>
    /// Stretches the root over its parent with no padding, so each page spans the full width.
    /// </summary>
    public override void autoLayout(){
        if(this.root == null){
            return;
        }
        this.root.Reset()
        .setAnchor(UIAnchor.StretchStretch)
        .setPivot(UIPivot.MiddleCenter)
        .setPadding(0, 0, 0, 0);
    }

    public override void colour(){
      for(int i = 0; i < this.pages.Count; i++){
          this.pages[i].colour();
      }
      
      this.numbersColour();
    }

    /// <summary>
    /// Gives every dot the day or night image colour, depending on the global night-mode flag.
    /// addPage calls this so a newly added dot matches the others.
    /// </summary>
    public void numbersColour(){
       for(int i = 0; i < this.numbers.Count; i++){
        if(GameGlobalData.Get().setting.is_night_mode){
          this.numbers[i].setColor(ColorExten.Night.Image());
        }else{
          this.numbers[i].setColor(ColorExten.Day.Image());
        }
      }
    }

		/// <summary>
		/// Wraps the view in a node, adds a dot for it and rebuilds the ring. The new page becomes
		/// current_page but waits off-screen to the right. A later setMainPage is what brings a
		/// page to the centre.
		/// </summary>
		public void addPage(UIView view){
	    UIPageView.PageNode node = UIPageView.PageNode.Create(view);
      UnityEngine.UI.Image number = AssetsMgr.Get().cache.getObject("ui/PageNumberNode").Instance().GetComponent<UnityEngine.UI.Image>();
      this.page_numbers.AddChild(number.gameObject);
      number.rectTransform.Reset();
      this.numbers.Add(number);
      node.number = number;
      this.pages.Add(node);
      // Example with three pages: page 0 gets pre 2 and next 1, and page 2 gets pre 1 and next 0.
      // With one page, pre and next are the page itself. With two pages, pre and next are the same
      // other page.
      for(int i = 0; i < this.pages.Count; i++){
        int pre_index = i-1 < 0 ? this.pages.Count-1 : i-1;
        int next_index = i+1 >= this.pages.Count ? 0 : i+1;
        this.pages[i].pre = this.pages[pre_index];
        this.pages[i].next = this.pages[next_index];
      }

      // The page starts invisible and off-screen at x 1242, so adding it does not show it.
      view.setAlpha(0);
      this.current_page = node;
      this.current_page.view.root.setAnchoredPositionX(1242f);
      this.numbersColour();
		}

    /// <summary>
    /// Centres the given page without animation. Dots are set directly here, and refresh then
    /// starts the fade on the current dot.
    /// </summary>
    public void setMainPage(UIPageView.PageNode page){
      for(int i = 0; i < this.numbers.Count; i++)
      {
          // Finishes any running dot fade first, so a tween already in progress cannot override
          // the alpha values set next.
          this.numbers[i].DOComplete();
          this.numbers[i].setAlpha(0.2f);
      }
      page.number.setAlpha(1f);
      this.current_page = page;
      this.current_page.view.root.setAnchoredPositionX(0f);
      this.refresh();
		}

		/// <summary>
		/// Activates the current page and its distinct neighbours and reorders them like refresh,
		/// but does not touch position or opacity.
		/// </summary>
		public void preRefresh()
		{
      this.current_page.view.root.gameObject.Actively();
      this.current_page.view.root.SetAsLastSibling();
      if(this.current_page != this.current_page.pre)
      {
        this.current_page.pre.view.root.gameObject.Actively();
        this.current_page.pre.view.root.SetAsLastSibling();
			}
      if(this.current_page != this.current_page.next)
      {
        this.current_page.next.view.root.gameObject.Actively();
        this.current_page.next.view.root.SetAsLastSibling();
      }
		}

		/// <summary>
		/// Brings the ring back to rest around current_page: the current page is fully opaque, pre
		/// sits at -1242 and next at 1242. All three become active and are moved to the end of
		/// their sibling order, current first and then pre and next.
		/// </summary>
		public void refresh()
		{
      for(int i = 0; i < this.numbers.Count; i++)
      {
          this.numbers[i].setAlpha(0.2f);
      }
      // Dots drop to 0.2 straight away, and only the current dot fades back to 1 over 0.5 s.
      this.current_page.number.DOFade(1, 0.5f);
			this.current_page.view.setAlpha(1f);
      this.current_page.view.root.gameObject.Actively();
      this.current_page.view.root.SetAsLastSibling();
      // With a single page, pre and next are the page itself. These checks keep refresh from
      // moving that page off-screen.
      if(this.current_page != this.current_page.pre)
      {
          this.current_page.pre.view.root.gameObject.Actively();
          this.current_page.pre.view.root.setAnchoredPositionX(-1242f);
          this.current_page.pre.view.root.SetAsLastSibling();
      }
      if(this.current_page != this.current_page.next)
      {
          this.current_page.next.view.root.gameObject.Actively();
          this.current_page.next.view.root.setAnchoredPositionX(1242f);
          this.current_page.next.view.root.SetAsLastSibling();
      }
			
		}

		/// <summary>
		/// A touch stops any slide or snap tween where it is, so the user grabs the pages at their
		/// current positions. Killed tweens do not reach their OnComplete, so a pending refresh or
		/// deactivation from handleEndDrag or reset does not run.
		/// </summary>
		public void handlePointerDown(PointerEventData eventData)
		{
			this.is_drag = false;
      this.is_moving = false;
      if(this.current_page != null){
          this.current_page.view.root.DOKill();
      }
      
      if(this.current_page.pre != null && this.current_page != this.current_page.pre){
          this.current_page.pre.view.root.DOKill();
      }
      
      if(this.current_page.next != null && this.current_page != this.current_page.next){
          this.current_page.next.view.root.DOKill();
      }
		}

		/// <summary>
		/// Fires for a tap or for movement that stayed in the dead zone. handleEndDrag then falls
		/// through to reset and snaps everything back.
		/// </summary>
		public void handlePointerUp(PointerEventData eventData)
		{
			if(!this.is_drag)
			{
				this.handleEndDrag(eventData);
			}
		}

		public void handleBeginDrag(PointerEventData eventData)
		{
			this.drag_offset = 0f;
			this.drag = 0f;
			this.tmp_drag = 0f;
		}

		/// <summary>
		/// Moves the current page by the clamped delta and fades it. Whichever neighbour lies on
		/// the side being revealed moves 1.5 times as fast, so it catches up. When that neighbour
		/// reaches the centre, it becomes current_page mid-drag and refresh reseats the ring.
		/// </summary>
		public void handleDrag(PointerEventData eventData)
		{
			this.drag = eventData.delta.x * this.parent.getScaleWidth();
      this.drag_offset += ScreenExten.pix2Inch(eventData.delta.x);
			// Per-event limit scaled by frame time. At about 60 fps, deltaTime is about 0.0167, so
			// the limit is 1242 × 0.067, roughly 83 units.
			float speed = 1242f * (Time.deltaTime * 4);

			this.drag = this.drag > speed ? speed : this.drag;
			this.drag = this.drag < -speed ? -speed : this.drag;
      // Small jitters before a real drag are ignored: nothing moves until the pix2Inch total
      // leaves ±0.1.
      if(!this.is_drag)
			{
        if(ValueExten.InRange(this.drag_offset, -0.1f, 0.1f))
				{
					return;
				}
				this.is_drag = true;
			}
			if(this.current_page != null)
			{
        this.current_page.view.root.gameObject.Actively();
        this.current_page.view.root.addAnchoredPositionX(this.drag);
        // Example: at x 310.5, alpha is 1 − 310.5/621 = 0.5.
        float alpha = 1 - Mathf.Abs(this.current_page.view.root.anchoredPosition.x / 621f);
        this.current_page.view.setAlpha(alpha);
			}
			float x = this.current_page.view.root.anchoredPosition.x;
			// Dragging right reveals the previous page. Starting from 0 and -1242, after the
			// current page has moved 828 units, pre has moved 1.5 × 828 = 1242 and reaches 0.
			if(x > 0f)
			{
        if(this.current_page != this.current_page.pre)
        {
          this.current_page.pre.view.root.gameObject.Actively();
          this.current_page.pre.view.root.addAnchoredPositionX(this.drag * 1.5f);
          float pos = this.current_page.pre.view.root.anchoredPosition.x;
          float alpha = 1 - Mathf.Abs(pos / 621f);
          this.current_page.pre.view.setAlpha(alpha);
          // The previous page has reached the centre, so it becomes current. The old page stays
          // where it is until refresh parks it at 1242 as the new next.
          if(pos >= 0)
          {
              this.current_page.next.view.root.gameObject.UnActively();
              this.current_page = this.current_page.pre;
              this.refresh();
          }
        }
			}
			else if(x < 0f)
			{
        if(this.current_page != this.current_page.next)
        {
          this.current_page.next.view.root.gameObject.Actively();
          this.current_page.next.view.root.addAnchoredPositionX(this.drag * 1.5f);
          float pos = this.current_page.next.view.root.anchoredPosition.x;
          float alpha = 1 - Mathf.Abs(pos / 621f);
          this.current_page.next.view.setAlpha(alpha);
          if(pos <= 0)
          {
              this.current_page.pre.view.root.gameObject.UnActively();
              this.current_page = this.current_page.next;
              this.refresh();
          }
        }
			}
		}

		/// <summary>
		/// Decides between going to a neighbour and snapping back. It uses both how far the current
		/// page has moved and the speed of the final drag event.
		/// </summary>
		public void handleEndDrag(PointerEventData eventData)
		{
			if(!this.is_drag)
			{
				this.reset();
				return;
			}
			// Only the last event's delta is used here, so this measures flick speed at release,
			// not total distance.
			this.drag = eventData.delta.x * this.parent.getScaleWidth();
      float drag = ScreenExten.pix2Inch(this.drag);
      
      float time = 0.46f;
      
      // Go to the previous page if it is dragged at least half a width right, or flicked right
      // hard enough. The flick needed is 0.048 while still left of centre, 0.028 once right of
      // centre, and 0.012 once at least 240 right. Example: at x 300, a flick of 0.02 fails the
      // 0.028 test but passes the x ≥ 240 test.
      if (this.current_page.view.root.anchoredPosition.x >= 621 || (this.current_page.view.root.anchoredPosition.x < 0f && drag > 0.048f) || (this.current_page.view.root.anchoredPosition.x > 0f && drag > 0.028f) || (this.current_page.view.root.anchoredPosition.x >= 240f && drag > 0.012f))
			{
        if(this.current_page.pre != null && this.current_page.pre != this.current_page)
        {
            this.current_page.view.root.DOAnchorPosX(1242f, time).OnUpdate(update);
            // The incoming page arrives in time/1.5 ≈ 0.31 s, before the outgoing one finishes at
            // 0.46 s; refresh runs once it arrives.
            this.current_page.pre.view.root.DOAnchorPosX(0, time/1.5f).OnComplete(refresh);
            // With only two pages, next and pre are the same node. That node must only receive the
            // tween toward the centre.
            if (this.current_page.next != this.current_page.pre)
                this.current_page.next.view.root.DOAnchorPosX(1242f, time/1.5f);
            // current_page moves on before the tweens run. The update and refresh callbacks read
            // current_page when they fire, so they work on the incoming page.
            this.current_page = this.current_page.pre;
            // The page two steps back is parked at -1242 now, so it is in place as the new pre.
            this.current_page.pre.view.root.setAnchoredPositionX(-1242f);
        }
			}
			else if (this.current_page.view.root.anchoredPosition.x <= -621 || (this.current_page.view.root.anchoredPosition.x > 0f && drag < -0.048f) || (this.current_page.view.root.anchoredPosition.x < 0f && drag < -0.028f) || (this.current_page.view.root.anchoredPosition.x <= -240f && drag < -0.012f))
			{
        if(this.current_page.next != null && this.current_page.next != this.current_page)
        {
            this.current_page.view.root.DOAnchorPosX(-1242f, time).OnUpdate(update);
            this.current_page.next.view.root.DOAnchorPosX(0, time/1.5f).OnComplete(refresh);
            if (this.current_page.pre != this.current_page.next)
                this.current_page.pre.view.root.DOAnchorPosX(-1242f, time/1.5f);
            this.current_page = this.current_page.next;
            this.current_page.next.view.root.setAnchoredPositionX(1242f);
        }
			}
			else
			{
				this.reset();
			}
		}

		public void fixedUpdate(float dt)
		{
			if(!this.is_drag && this.is_moving)
			{
			}
		}

		/// <summary>
		/// Per-frame tween callback that reapplies the position-based opacity to the current page
		/// and its distinct neighbours as they slide.
		/// </summary>
		public void update()
		{
        if(this.current_page != null){
            float alpha1 = 1 - Mathf.Abs(this.current_page.view.root.anchoredPosition.x / 621f);
            this.current_page.view.setAlpha(alpha1);
        }
        if(this.current_page.pre != null && this.current_page != this.current_page.pre)
        {
          float x = this.current_page.pre.view.root.anchoredPosition.x;
          float alpha1 = 1 - Mathf.Abs(x / 621f);
          this.current_page.pre.view.setAlpha(alpha1);
        }
        if(this.current_page.next != null && this.current_page != this.current_page.next)
        {
					float x = this.current_page.next.view.root.anchoredPosition.x;
					float alpha1 = 1 - Mathf.Abs(x / 621f);
					this.current_page.next.view.setAlpha(alpha1);
        }
		}

		/// <summary>
		/// Tweens the current page back to 0 and the neighbours out to ±1242, then deactivates the
		/// neighbours. is_drag is cleared so the next gesture starts fresh.
		/// </summary>
		public void reset()
		{
			this.is_drag = false;
		 	float time = 0.46f;
      this.current_page.view.root.DOAnchorPosX(0, time).OnUpdate(update);
      if(this.current_page.pre != null && this.current_page.pre != this.current_page)
      {
          // The lambda reads current_page when the tween completes, not when reset is called. It
          // therefore hides whichever page is pre at that moment.
          this.current_page.pre.view.root.DOAnchorPosX(-1242f, time/1.5f).OnComplete( () => {
              this.current_page.pre.view.root.gameObject.UnActively();
          });
      }
      if(this.current_page.next != null && this.current_page.next != this.current_page)
      {
          this.current_page.next.view.root.DOAnchorPosX(1242f, time/1.5f).OnComplete( () => {
              this.current_page.next.view.root.gameObject.UnActively();
          });
      }
		}

		/// <summary>
		/// A node in the page ring. Create only sets view. addPage fills in number, pre and next.
		/// </summary>
		public class PageNode
		{
			public UIPageView.PageNode pre;

			public UIView view;

			public UIPageView.PageNode next;

			public UnityEngine.UI.Image mask;

			public UnityEngine.UI.Image number;

			public void colour()
			{
			}

			public static UIPageView.PageNode Create(UIView view)
			{
					return new UIPageView.PageNode
					{
							view = view
					};
			}
		}
	}
}
