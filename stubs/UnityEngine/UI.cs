// Stand-in for the Unity engine: UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems and UnityEngine.SceneManagement.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }
    public class MaskableGraphic : Graphic { }
    public class Image : MaskableGraphic
    {
        public float fillAmount = 1f;
    }
    public class Text : MaskableGraphic
    {
        public string text = "";
        /// <summary>No fonts here: 20 units a character.</summary>
        public float preferredWidth { get { return text.Length * 20f; } }
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// A click with any pointer button invokes onClick here, and there is no interactable flag;
        /// Unity's Button reacts only to the left button and only while interactable.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled) onClick.Invoke();
        }
    }

    /// <summary>
    /// Only holds its settings; nothing here rescales the canvas as Unity's CanvasScaler does.
    /// </summary>
    public class CanvasScaler : Behaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }
        public enum ScreenMatchMode { MatchWidthOrHeight }
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public ScreenMatchMode screenMatchMode;
        public float matchWidthOrHeight;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { public static EventSystem current; }
    /// <summary>
    /// The event system argument is dropped; Unity's BaseEventData keeps it.
    /// </summary>
    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position, delta;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
        public static EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);
        public static EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);
        public static EventFunction<IBeginDragHandler> beginDragHandler = (h, e) => h.OnBeginDrag((PointerEventData)e);
        public static EventFunction<IDragHandler> dragHandler = (h, e) => h.OnDrag((PointerEventData)e);
        public static EventFunction<IEndDragHandler> endDragHandler = (h, e) => h.OnEndDrag((PointerEventData)e);

        /// <summary>Calls the handler on each of the target's active components that take the event.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            bool handled = false;
            foreach (T handler in target.GetComponents<T>())
                if (!(handler is Behaviour b) || b.isActiveAndEnabled) { functor(handler, eventData); handled = true; }
            return handled;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Named by the scripts' usings only.</summary>
    public static class SceneManager { }
}
