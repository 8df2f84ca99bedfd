// Stand-in for Unity's UnityEngine.Events, UnityEngine.EventSystems and UnityEngine.UI (not the real engine):
// only what the game's scripts call. UI components keep their state; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> listeners = new List<Delegate>();
        protected void Add(Delegate d) { if (d != null) listeners.Add(d); }
        protected void Remove(Delegate d) { int i = listeners.LastIndexOf(d); if (i >= 0) listeners.RemoveAt(i); }
        public void RemoveAllListeners() => listeners.Clear();
        internal Delegate[] Snapshot() => listeners.ToArray();

        // For Instantiate: listeners bound to objects of the copied tree are re-bound to their copies.
        internal UnityEventBase CloneRemapped(Dictionary<Object, Object> map)
        {
            var n = (UnityEventBase)MemberwiseClone();
            n.listeners = new List<Delegate>();
            foreach (var d in listeners)
                n.listeners.Add(d.Target is Object o && map.TryGetValue(o, out var no) ? Delegate.CreateDelegate(d.GetType(), no, d.Method) : d);
            return n;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (UnityAction a in Snapshot()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Snapshot()) a(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class AbstractEventData { }
    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem) { currentEventSystem = eventSystem; }
        public EventSystem currentEventSystem { get; }
    }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;
        private GameObject m_Selected;

        // The scene's event system; one is made (an object "EventSystem") when the scene has none.
        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    foreach (var go in Engine.SceneObjects())
                        if (go.activeInHierarchy && go.GetComponent<EventSystem>() is EventSystem es) return s_Current = es;
                    // Unity's EventSystem.current gives null when the scene has no enabled event
                    // system. This stub instead takes the first active one among the scene objects
                    // or makes a new one, so the getter never gives null.
                    s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return s_Current;
            }
            set => s_Current = value;
        }
        internal static EventSystem currentOrNull => s_Current == null ? null : s_Current;
        internal static void ClearCurrent() { if (!ReferenceEquals(s_Current, null)) s_Current.m_Selected = null; s_Current = null; }

        public GameObject currentSelectedGameObject => m_Selected == null ? null : m_Selected;
        /// <summary>
        /// Only stores the object. Unity also sends deselect and select events to the old and new
        /// selection, and this stub sends neither.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => m_Selected = selected;
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) => m_Selected = selected;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour
    {
        private Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
    }
    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        private Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Text : MaskableGraphic
    {
        private string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize = 14;
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = new Color(1f, 1f, 1f, 1f),
            highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
            pressedColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f),
            selectedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
            disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5019608f),
            colorMultiplier = 1f,
            fadeDuration = 0.1f
        };
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        public ColorBlock colors { get => m_Colors; set => m_Colors = value; }
        public virtual void Select() => EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        private bool m_IsOn;
        // Setting a new value fires onValueChanged.
        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        private float m_Value;
        // the range is 0..1, as a new slider's
        public float value
        {
            get => m_Value;
            set { float v = Mathf.Clamp01(value); if (m_Value == v) return; m_Value = v; onValueChanged.Invoke(v); }
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        private float m_Value, m_Size = 0.2f;
        public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }
        public float value
        {
            get => m_Value;
            set { float v = Mathf.Clamp01(value); if (m_Value == v) return; m_Value = v; onValueChanged.Invoke(v); }
        }
    }
}
