// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: widgets keep their
// state, and events call their listeners (persistent ones are copied with their object).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // Persistent calls: what a scene or prefab wires in the editor (target, method, fixed argument).
        readonly List<(Object target, string method, object arg, bool dynamic)> m_persistent = new List<(Object, string, object, bool)>();

        /// <summary>Editor wiring: call METHOD on TARGET, with the event's value when dynamic.</summary>
        public void AddPersistentListener(Object target, string method, object arg = null, bool dynamic = false)
        {
            m_persistent.Add((target, method, arg, dynamic));
        }

        protected void InvokePersistent(object value)
        {
            foreach (var call in m_persistent.ToArray())
            {
                if (call.target == null) continue;
                object arg = call.dynamic ? value : call.arg;
                MethodInfo m = null;
                foreach (MethodInfo candidate in call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                    if (candidate.Name == call.method && candidate.GetParameters().Length == (arg == null ? 0 : 1)) m = candidate;
                if (m == null) throw new MissingMethodException(call.target.GetType().Name, call.method);
                try { m.Invoke(call.target, arg == null ? null : new[] { arg }); }
                catch (TargetInvocationException e) { Player.Report(e.InnerException); }
            }
        }

        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var call in m_persistent)
                copy.m_persistent.Add((call.target != null && map.TryGetValue(call.target, out Object t) ? t : call.target, call.method,
                    call.arg is Object o && map.TryGetValue(o, out Object a) ? a : call.arg, call.dynamic));
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_listeners.Add(call); }
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction a in m_listeners.ToArray()) a();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }
        public void Invoke(T0 value)
        {
            InvokePersistent(value);
            foreach (UnityAction<T0> a in m_listeners.ToArray()) a(value);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem s_current;
        public static EventSystem current
        {
            get
            {
                // Creates an EventSystem on first use; in Unity, current stays null until one
                // exists in the scene.
                if (s_current == null) s_current = new GameObject("EventSystem").AddComponent<EventSystem>();
                return s_current;
            }
        }
        /// <summary>
        /// Empty here; Unity marks the object selected and sends it select and deselect events.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { }
        void Awake() { if (s_current == null) s_current = this; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>What a player's press does: nothing unless the button can be pressed.</summary>
        public bool Press()
        {
            if (!interactable || !enabled || !gameObject.activeInHierarchy) return false;
            onClick.Invoke();
            return true;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue;
        public float maxValue = 1f;
        float m_value;
        public float value
        {
            get { return m_value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_value) return;
                m_value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    /// <summary>
    /// No isOn or onValueChanged in this stub, unlike Unity's Toggle.
    /// </summary>
    public class Toggle : Selectable { }

    public class Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<string> options = new List<string>();
        int m_value;
        public int value
        {
            get { return m_value; }
            // Any int is taken here, even outside the options list; Unity's Dropdown clamps the
            // value to the options and refreshes its caption.
            set { if (m_value != value) { m_value = value; onValueChanged.Invoke(value); } }
        }
    }
}
