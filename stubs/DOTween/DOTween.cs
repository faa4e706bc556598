// Stand-in for DOTween: a small working tween engine with only the members the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG
{
	// Some scripts have `using DG;`: this keeps the namespace present.
	internal static class Namespace {}
}

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	/// <summary>
	/// Only three eases exist here, against the long list in DOTween; OutQuad is the default ease
	/// in both.
	/// </summary>
	public enum Ease { OutQuad, InQuart, OutBack }

	/// <summary>One tween: captures its start value once its delay is over, then eases to its end value.</summary>
	public class Tweener
	{
		internal object target;
		internal bool active = true;
		Func<Action<float>> capture; // reads the start value, returns the setter for an eased progress
		Action<float> apply;
		float duration, delay, elapsed;
		int loops = 1, loops_done;
		bool started;
		Ease ease = Ease.OutQuad;
		TweenCallback on_update, on_complete;

		internal Tweener(object target, float duration, Func<Action<float>> capture)
		{
			this.target = target; this.duration = duration; this.capture = capture;
		}

		public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
		public Tweener SetDelay(float delay) { this.delay = delay; return this; }
		/// <summary>
		/// Every loop restarts from the start value; DOTween's SetLoops also takes a LoopType for
		/// yoyo or incremental loops, which this stub lacks.
		/// </summary>
		public Tweener SetLoops(int loops) { this.loops = loops; return this; }
		public Tweener OnUpdate(TweenCallback action) { on_update = action; return this; }
		public Tweener OnComplete(TweenCallback action) { on_complete = action; return this; }

		internal bool targetGone { get { var o = target as UnityEngine.Object; return (object)o != null && o == null; } }

		internal void step(float dt)
		{
			if (!active) return;
			if (targetGone) { active = false; return; }
			if (!started) {
				delay -= dt;
				if (delay > 0) return;
				dt = -delay;
				begin();
			}
			elapsed += dt;
			float p = duration <= 0 ? 1 : Math.Min(1f, elapsed / duration);
			apply(evaluate(ease, p));
			on_update?.Invoke();
			if (p < 1 || !active) return;
			if (loops < 0 || ++loops_done < loops) {
				elapsed = duration > 0 ? elapsed - duration : 0;
				apply(0);
			} else {
				active = false;
				on_complete?.Invoke();
			}
		}

		internal void complete()
		{
			if (!active) return;
			active = false;
			if (targetGone) return;
			if (!started) begin();
			apply(1);
			on_update?.Invoke();
			on_complete?.Invoke();
		}

		void begin() { started = true; apply = capture(); }

		static float evaluate(Ease ease, float p)
		{
			switch (ease) {
			case Ease.InQuart: return p * p * p * p;
			case Ease.OutBack: { const float s = 1.70158f; float q = p - 1; return q * q * ((s + 1) * q + s) + 1; }
			default: return 1 - (1 - p) * (1 - p);
			}
		}
	}

	/// <summary>Hidden driver: advances every live tween once a frame.</summary>
	internal class DOTweenComponent : MonoBehaviour
	{
		static DOTweenComponent instance;
		static readonly List<Tweener> tweens = new List<Tweener>();

		internal static Tweener add(Tweener t)
		{
			if (instance == null) {
				var go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				instance = go.AddComponent<DOTweenComponent>();
			}
			tweens.Add(t);
			return t;
		}

		internal static void kill(Tweener t, bool complete)
		{
			if (complete) t.complete();
			t.active = false;
			tweens.Remove(t);
		}

		internal static void killTarget(object target, bool complete)
		{
			foreach (var t in tweens.ToArray())
				if (t.target == target) kill(t, complete);
		}

		internal static Tweener make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
		{
			return add(new Tweener(target, duration, () => { T start = get(); return p => set(lerp(start, end, p)); }));
		}

		void Update()
		{
			float dt = Time.deltaTime;
			foreach (var t in tweens.ToArray()) t.step(dt);
			tweens.RemoveAll(t => !t.active);
		}
	}

	static class Lerp
	{
		internal static float F(float a, float b, float p) { return a + (b - a) * p; }
		internal static Vector3 V3(Vector3 a, Vector3 b, float p) { return a + (b - a) * p; }
		internal static Vector2 V2(Vector2 a, Vector2 b, float p) { return a + (b - a) * p; }
		internal static Color C(Color a, Color b, float p) { return new Color(F(a.r, b.r, p), F(a.g, b.g, p), F(a.b, b.b, p), F(a.a, b.a, p)); }
		internal static float Angle(float a, float b, float p) { float d = ((b - a) % 360 + 360) % 360; if (d > 180) d -= 360; return b - d * (1 - p); }
	}

	public static class DOTween
	{
		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return DOTweenComponent.make<int>(null, () => getter(), v => setter(v), endValue, duration,
				(a, b, p) => (int)Math.Round(a + (b - a) * (double)p, MidpointRounding.AwayFromZero));
		}

		/// <summary>
		/// DOTween's Kill takes an optional complete flag and returns how many tweens it killed;
		/// here it returns nothing and never completes them.
		/// </summary>
		public static void Kill(object target) { DOTweenComponent.killTarget(target, false); }
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tweener t, bool complete = false) { DOTweenComponent.kill(t, complete); }
		public static void Complete(this Tweener t) { DOTweenComponent.kill(t, true); }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
		{
			return DOTweenComponent.make(t, () => t.position, v => t.position = v, endValue, duration, Lerp.V3);
		}

		public static Tweener DOScale(this Transform t, float endValue, float duration)
		{
			return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
		{
			return DOTweenComponent.make(t, () => t.localScale, v => t.localScale = v, endValue, duration, Lerp.V3);
		}

		public static Tweener DOScaleX(this Transform t, float endValue, float duration)
		{
			return DOTweenComponent.make(t, () => t.localScale.x, v => { var s = t.localScale; s.x = v; t.localScale = s; }, endValue, duration, Lerp.F);
		}

		public static Tweener DOScaleY(this Transform t, float endValue, float duration)
		{
			return DOTweenComponent.make(t, () => t.localScale.y, v => { var s = t.localScale; s.y = v; t.localScale = s; }, endValue, duration, Lerp.F);
		}

		/// <summary>Turns each euler angle the short way round.</summary>
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
		{
			return DOTweenComponent.make(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration,
				(a, b, p) => new Vector3(Lerp.Angle(a.x, b.x, p), Lerp.Angle(a.y, b.y, p), Lerp.Angle(a.z, b.z, p)));
		}

		public static void DOKill(this Component c, bool complete = false) { DOTweenComponent.killTarget(c, complete); }
		public static void DOComplete(this Component c) { DOTweenComponent.killTarget(c, true); }
	}

	public static class ShortcutExtensions43
	{
		public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
		{
			return DOTweenComponent.make(r, () => r.color, v => r.color = v, endValue, duration, Lerp.C);
		}

		public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
		{
			return DOTweenComponent.make(r, () => r.color.a, v => { var c = r.color; c.a = v; r.color = c; }, endValue, duration, Lerp.F);
		}
	}

	public static class ShortcutExtensions46
	{
		public static Tweener DOFade(this Graphic g, float endValue, float duration)
		{
			return DOTweenComponent.make(g, () => g.color.a, v => { var c = g.color; c.a = v; g.color = c; }, endValue, duration, Lerp.F);
		}

		public static Tweener DOFillAmount(this Image i, float endValue, float duration)
		{
			return DOTweenComponent.make(i, () => i.fillAmount, v => i.fillAmount = v, endValue, duration, Lerp.F);
		}

		/// <summary>Types the text out: at progress p the first round(p * length) characters show.</summary>
		public static Tweener DOText(this Text t, string endValue, float duration)
		{
			// Unlike DOTween's DOText, this one has no rich-text or scramble options, so the text
			// is cut at any character, markup included.
			string end = endValue ?? string.Empty;
			return DOTweenComponent.add(new Tweener(t, duration, () => p => {
				int n = (int)Math.Round(Math.Clamp(p, 0f, 1f) * end.Length, MidpointRounding.AwayFromZero);
				t.text = end.Substring(0, n);
			}));
		}

		public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration)
		{
			return DOTweenComponent.make(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration, Lerp.V2);
		}

		public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration)
		{
			return DOTweenComponent.make(t, () => t.anchoredPosition.x, v => { var a = t.anchoredPosition; a.x = v; t.anchoredPosition = a; }, endValue, duration, Lerp.F);
		}

		public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration)
		{
			return DOTweenComponent.make(t, () => t.sizeDelta, v => t.sizeDelta = v, endValue, duration, Lerp.V2);
		}
	}
}
