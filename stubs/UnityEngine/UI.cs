// Stand-in for Unity's UI components and events: each holds its state; a Button's Click() is the
// host's tap. An event runs its persistent calls (saved in a prefab) before the added listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<(object target, MethodInfo method, object[] args)> calls = new List<(object, MethodInfo, object[])>();
        protected void InvokeCalls() { foreach (var c in calls.ToArray()) c.method.Invoke(c.target, c.args); }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { InvokeCalls(); foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg) { InvokeCalls(); foreach (var l in listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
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
        public int fontSize = 14;
        public FontStyle fontStyle;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>The host's tap: runs the listeners when the button is active, enabled and interactable.</summary>
        public void Click()
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// Value is a plain field here, so it is not clamped to maxValue and raises no change
        /// event, unlike Unity's Slider, whose value setter does both.
        /// </summary>
        public float maxValue = 1, value;
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
        /// <summary>The host types text and submits it.</summary>
        public void Submit(string value) { text = value; onEndEdit.Invoke(value); }
    }

    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight;
    }

}

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}
