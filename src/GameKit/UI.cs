using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameKit
{
	public enum UIAnchor
	{
		StretchStretch,
		// Stretched vertically, centred horizontally.
		StretchCenter,
		TopLeft
	}

	public enum UIPivot
	{
		MiddleCenter
	}

	/// <summary>
	/// A view: a RectTransform tree built in init, laid out in autoLayout, themed in colour and
	/// relabelled in localization.
	/// </summary>
	public class UIView
	{
		public RectTransform root;

		public UIView parent;

		public virtual void init()
		{
		}

		public virtual void autoLayout()
		{
		}

		public virtual void colour()
		{
		}

		public virtual void localization()
		{
		}

		/// <summary>
		/// Fades the whole view through a CanvasGroup on the root, so each graphic keeps its own alpha.
		/// </summary>
		public virtual void setAlpha(float alpha)
		{
			this.root.gameObject.GetOrAddComponent<CanvasGroup>().alpha = alpha;
		}

		public virtual void destroy()
		{
			if (this.root != null)
			{
				Object.Destroy(this.root.gameObject);
			}
			GUIMgr.Get().remove(this);
		}

		/// <summary>
		/// Layout units per screen pixel horizontally; asked up the parents to the UIRoot.
		/// </summary>
		public virtual float getScaleWidth()
		{
			return this.parent != null ? this.parent.getScaleWidth() : 1f;
		}

		public virtual float getScaleHeight()
		{
			return this.parent != null ? this.parent.getScaleHeight() : 1f;
		}
	}

	/// <summary>
	/// A canvas root: a new GameObject with RectTransform, Canvas and CanvasScaler.
	/// </summary>
	public class UIRoot : UIView
	{
		public Canvas canvas;

		public CanvasScaler scaler;

		public UIRoot(string name)
		{
			GameObject obj = new GameObject(name, typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler));
			this.root = obj.GetComponent<RectTransform>();
			this.canvas = obj.GetComponent<Canvas>();
			this.scaler = obj.GetComponent<CanvasScaler>();
		}

		public override float getScaleWidth()
		{
			return 1f / this.getScaleFactor();
		}

		public override float getScaleHeight()
		{
			return 1f / this.getScaleFactor();
		}

		// The canvas scale factor: (w/ref.x)^(1-m) * (h/ref.y)^m with ScaleWithScreenSize.
		private float getScaleFactor()
		{
			if (this.scaler == null || this.scaler.uiScaleMode != CanvasScaler.ScaleMode.ScaleWithScreenSize)
			{
				return 1f;
			}
			Vector2 reference = this.scaler.referenceResolution;
			float m = this.scaler.matchWidthOrHeight;
			return Mathf.Pow(Screen.width / reference.x, 1f - m) * Mathf.Pow(Screen.height / reference.y, m);
		}
	}

	/// <summary>
	/// Owns a main view; show/hide toggle it, enable/disable set the lock subclasses check.
	/// </summary>
	public class UIController : IUpdate
	{
		public UIView parent;

		public UIView main_view;

		public bool locked;

		public static T Create<T>(UIView parent) where T : UIController, new()
		{
			T controller = new T();
			controller.parent = parent;
			controller.init();
			return controller;
		}

		public virtual void init()
		{
		}

		/// <summary>
		/// Builds the view, attaches its root under the parent's root, lays it out and registers it
		/// with GUIMgr.
		/// </summary>
		public T createMainView<T>() where T : UIView, new()
		{
			T view = new T();
			view.parent = this.parent;
			view.init();
			if (this.parent != null && this.parent.root != null)
			{
				this.parent.root.AddChild(view.root);
			}
			view.autoLayout();
			GUIMgr.Get().add(view);
			this.main_view = view;
			return view;
		}

		public virtual void show(bool anim = false, float duration = 0)
		{
			this.main_view.root.gameObject.Actively();
		}

		public virtual void hide(bool anim = false, float duration = 0)
		{
			this.main_view.root.gameObject.UnActively();
		}

		public virtual void enable()
		{
			this.locked = false;
		}

		public virtual void disable()
		{
			this.locked = true;
		}

		public virtual void update(float dt)
		{
		}

		public virtual void fixedUpdate(float dt)
		{
		}
	}

	/// <summary>
	/// Keeps the canvas roots by name and every live view, to relocalize or recolour them all at once.
	/// </summary>
	public class GUIMgr
	{
		private static GUIMgr _instance;

		private Dictionary<string, UIRoot> roots = new Dictionary<string, UIRoot>();

		private List<UIView> views = new List<UIView>();

		public static GUIMgr Get()
		{
			if (_instance == null)
			{
				_instance = new GUIMgr();
			}
			return _instance;
		}

		public UIRoot createRoot(string name)
		{
			UIRoot root = new UIRoot(name);
			this.roots[name] = root;
			return root;
		}

		public UIRoot getRoot(string name)
		{
			UIRoot root;
			this.roots.TryGetValue(name, out root);
			return root;
		}

		internal void add(UIView view)
		{
			this.views.Add(view);
		}

		internal void remove(UIView view)
		{
			this.views.Remove(view);
		}

		public void localization()
		{
			foreach (UIView view in this.liveViews())
			{
				view.localization();
			}
		}

		public void colour()
		{
			foreach (UIView view in this.liveViews())
			{
				view.colour();
			}
		}

		// Views whose root was destroyed without UIView.destroy are dropped here.
		private UIView[] liveViews()
		{
			this.views.RemoveAll(view => view.root == null);
			return this.views.ToArray();
		}
	}

	/// <summary>
	/// Forwards a GameObject's pointer and drag events to callbacks while switched on.
	/// </summary>
	public class UIEventListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public Callback<PointerEventData> onPointerDown;

		public Callback<PointerEventData> onPointerUp;

		public Callback<PointerEventData> onBeginDrag;

		public Callback<PointerEventData> onDrag;

		public Callback<PointerEventData> onEndDrag;

		private bool is_off;

		public static UIEventListener Get(GameObject obj)
		{
			return obj.GetOrAddComponent<UIEventListener>();
		}

		public void setOn()
		{
			this.is_off = false;
			this.gameObject.GetOrAddComponent<CanvasGroup>().blocksRaycasts = true;
		}

		/// <summary>
		/// Silences this listener and, through a CanvasGroup, keeps the pointer off the whole tree below it.
		/// </summary>
		public void setOff()
		{
			this.is_off = true;
			this.gameObject.GetOrAddComponent<CanvasGroup>().blocksRaycasts = false;
		}

		private void send(Callback<PointerEventData> callback, PointerEventData eventData)
		{
			if (!this.is_off && callback != null)
			{
				callback(eventData);
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			this.send(this.onPointerDown, eventData);
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			this.send(this.onPointerUp, eventData);
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			this.send(this.onBeginDrag, eventData);
		}

		public void OnDrag(PointerEventData eventData)
		{
			this.send(this.onDrag, eventData);
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			this.send(this.onEndDrag, eventData);
		}
	}
}
