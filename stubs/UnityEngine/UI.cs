// Stand-in for the Unity engine: UI events, the event system's delivery, and the UI components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A call wired in the scene: a method by name on an object, with a fixed argument or the event's own.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
        public bool dynamic;

        internal void Invoke(object eventArgument)
        {
            if (!target) return;
            object[] args = dynamic ? new[] { eventArgument } : argument == null ? new object[0] : new[] { argument };
            var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        private protected readonly List<Delegate> listeners = new List<Delegate>();

        // For the host: wires a scene call, copied with its object as Unity copies inspector wiring.
        public void AddPersistentListener(Object target, string methodName, object argument = null, bool dynamic = false) =>
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, dynamic = dynamic });
        public void RemoveAllListeners() => listeners.Clear();

        private protected void InvokeAll(object argument, Action<Delegate> call)
        {
            foreach (var c in m_PersistentCalls.ToList()) c.Invoke(argument);
            foreach (var l in listeners.ToList()) call(l);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => InvokeAll(null, l => ((UnityAction)l)());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0) => InvokeAll(arg0, l => ((UnityAction<T0>)l)(arg0));
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    // What an event system does with the pointer: an event goes to the object under it, if a raycast can hit it,
    // and from there up to the first enabled receiver.
    public static class EventSystem
    {
        static bool Hittable(GameObject go)
        {
            if (!go || !go.activeInHierarchy) return false;
            var graphic = go.GetComponent<UI.Graphic>();
            if (graphic == null || !graphic.isActiveAndEnabled || !graphic.raycastTarget) return false;
            for (var t = go.transform; t != null; t = t.parent)
                if (t.GetComponent<CanvasGroup>() is CanvasGroup g && !g.blocksRaycasts) return false;
            return true;
        }

        static T Receiver<T>(GameObject go) where T : class
        {
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components.OfType<T>())
                    if ((c as Behaviour)?.isActiveAndEnabled ?? true) return c;
            return null;
        }

        static PointerEventData At(GameObject go) =>
            new PointerEventData { position = Camera.main ? (Vector2)Camera.main.WorldToScreenPoint(go.transform.position) : Vector2.zero };

        /// <summary>
        /// The target is named directly, and nothing checks whether another graphic lies above it;
        /// Unity's raycast sends the click to the topmost graphic under the pointer.
        /// </summary>
        public static bool Click(GameObject go)
        {
            if (!Hittable(go)) return false;
            Receiver<IPointerClickHandler>(go)?.OnPointerClick(At(go));
            return true;
        }

        public static bool Drag(GameObject from, GameObject to)
        {
            if (!Hittable(from)) return false;
            var source = Receiver<IBeginDragHandler>(from);
            if (source == null) return false;
            source.OnBeginDrag(At(from));
            // Only one OnDrag is sent, at the target's position; Unity sends OnDrag each frame the
            // pointer moves, and IPointerExitHandler is never called in this stub.
            Receiver<IDragHandler>(from)?.OnDrag(At(to));
            bool onTarget = Hittable(to);
            if (onTarget)
            {
                Receiver<IPointerEnterHandler>(to)?.OnPointerEnter(At(to));
                Receiver<IDropHandler>(to)?.OnDrop(At(to));
            }
            Receiver<IEndDragHandler>(from)?.OnEndDrag(At(to));
            return onTarget;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value; }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Math.Clamp(value, 0, 1); }
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, disabledColor;
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] ColorBlock m_Colors = new ColorBlock { normalColor = Color.white, disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f) };
        [SerializeField] Graphic m_TargetGraphic;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public ColorBlock colors { get => m_Colors; set => m_Colors = value; }
        public Graphic targetGraphic { get => m_TargetGraphic; set => m_TargetGraphic = value; }
        /// <summary>
        /// Only the object's own flag counts here; Unity's IsInteractable also returns false when a
        /// parent CanvasGroup disallows interaction.
        /// </summary>
        public bool IsInteractable() => m_Interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [SerializeField] UnityEvent m_OnClick = new UnityEvent();
        public UnityEvent onClick => m_OnClick;
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [SerializeField] bool m_IsOn = true;
        public Graphic graphic;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                // The graphic field is never shown or hidden here; Unity fades it in or out to
                // match isOn.
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;
        public float value { get => m_Value; set => m_Value = Math.Clamp(value, 0, 1); }
    }

    public class ContentSizeFitter : UIBehaviour { }
}
