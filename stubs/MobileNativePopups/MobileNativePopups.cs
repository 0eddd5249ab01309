// Stand-in for the native alert-dialog plug-in: records the open dialog; the host presses one of
// its buttons, which runs that button's callback and closes the dialog.
using System;
using System.Collections.Generic;

namespace TheNextFlow.UnityPlugins
{
    public static class MobileNativePopups
    {
        public class Dialog
        {
            public string title, message;
            public string[] buttons;
            internal Action[] actions;
        }

        /// <summary>Dialogs opened and not yet answered, the newest last.</summary>
        public static readonly List<Dialog> Open = new List<Dialog>();
        static MobileNativePopups() { UnityEngine.Host.resetActions += Open.Clear; }

        public static void OpenAlertDialog(string title, string message, string cancel, Action onCancel)
        {
            Open.Add(new Dialog { title = title, message = message, buttons = new[] { cancel }, actions = new[] { onCancel } });
        }
        public static void OpenAlertDialog(string title, string message, string accept, string cancel, Action onAccept, Action onCancel)
        {
            Open.Add(new Dialog { title = title, message = message, buttons = new[] { accept, cancel }, actions = new[] { onAccept, onCancel } });
        }

        /// <summary>The host presses the button of that label on the newest dialog.</summary>
        public static void Press(string button)
        {
            var d = Open[^1];
            Open.Remove(d);
            d.actions[Array.IndexOf(d.buttons, button)]?.Invoke();
        }
    }
}
