// Stand-in for Unity's Input: the host presses keys, moves and presses the mouse, and lays
// touches; a key press is a tap (down and held in the next frame, released after it), a mouse
// press is "down" for the next frame only, "held" until released.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), pendingDown = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown, pendingMouseDown;
        static readonly List<Touch> touches = new List<Touch>();

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        // ---- host surface

        /// <summary>Taps a key: down and held in the next frame, released after it.</summary>
        public static void PressKey(KeyCode key) { pendingDown.Add(key); }
        /// <summary>Moves the mouse; with pressed, presses (down next frame) or releases the button.</summary>
        public static void SetMouse(Vector3 position, bool pressed)
        {
            mousePosition = position;
            if (pressed && !mouseHeld) pendingMouseDown = true;
            mouseHeld = pressed;
        }
        /// <summary>Replaces the touches the next frames see.</summary>
        public static void SetTouches(params Touch[] t) { touches.Clear(); touches.AddRange(t); }

        internal static void BeginFrame()
        {
            down.Clear(); down.UnionWith(pendingDown); pendingDown.Clear();
            mouseDown = pendingMouseDown; pendingMouseDown = false;
        }
        internal static void Reset()
        {
            down.Clear(); pendingDown.Clear(); touches.Clear();
            mouseHeld = mouseDown = pendingMouseDown = false; mousePosition = Vector3.zero;
        }
    }
}
