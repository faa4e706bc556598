/*
 * Controller that owns a single UIPageView and keeps the added views in a list. A view's index in
 * that list is also the index of its page node. It forwards adding pages, choosing the main page
 * and fixed updates to the view. It switches input and visibility by toggling the view's root.
 */
using System;
using System.Collections.Generic;
using DG;
using DG.Tweening;
using GameKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameKit
{
	public class UIPageViewController : UIController
	{
    private UIPageView view;

    private bool is_drag;

    /// <summary>
    /// Same order as the view's pages, because addPage appends to both. setMainPage depends on that
    /// match.
    /// </summary>
    public List<UIView> views;

    public override void init(){
        base.init();
        this.views = new List<UIView>();
				this.view = this.createMainView<UIPageView>();
    }

    public void addPage(UIView page){
      this.views.Add(page);
      this.view.addPage(page);
    }

    public void setMainPage(UIView page){
      // A view not added through addPage gives index -1, which the list indexer rejects with an
      // exception.
      int index = this.views.IndexOf(page);
      this.view.setMainPage(this.view.pages[index]);
      // UIPageView.setMainPage already calls refresh, so the dot fade is started a second time
      // here.
      this.view.refresh();
    }

    public override void fixedUpdate(float dt){
        base.fixedUpdate(dt);
        this.view.fixedUpdate(dt);
    }

    /// <summary>
    /// Turns the root's event listener on or off along with the controller, which starts or stops
    /// swipe input.
    /// </summary>
    public override void enable(){
        base.enable();
        UIEventListener.Get(this.view.root.gameObject).setOn();
    }

    public override void disable(){
        base.disable();
        UIEventListener.Get(this.view.root.gameObject).setOff();
    }

    /// <summary>
    /// Both anim and duration are ignored: the root is simply deactivated or activated.
    /// </summary>
    public override void hide(bool anim = false, float duration = 0){
      this.view.root.gameObject.UnActively();
    }

    public override void show(bool anim = false, float duration = 0){
      this.view.root.gameObject.Actively();
    }
	}
}
