// Stand-in for Unity's Input and KeyCode (keyboard only): the host holds and releases keys by
// name between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A = 97,
    }

    public static class Input
    {
        static readonly HashSet<string> _held = new HashSet<string>();
        static readonly HashSet<string> _previous = new HashSet<string>();

        public static void Hold(string name) => _held.Add(name);
        public static void Release(string name) => _held.Remove(name);

        public static bool anyKey => _held.Count > 0;
        public static bool GetKey(string name) => _held.Contains(name);
        public static bool GetKeyDown(string name) => _held.Contains(name) && !_previous.Contains(name);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLowerInvariant());
        public static bool GetKeyUp(string name) => !_held.Contains(name) && _previous.Contains(name);

        public static float GetAxis(string axisName)
        {
            if (axisName != "Horizontal")
                return 0f;
            // Jumps straight to -1, 0 or 1, unlike Unity, whose keyboard Horizontal axis eases
            // toward its value at the Input Manager's sensitivity and gravity.
            return (GetKey("right") || GetKey("d") ? 1f : 0f) - (GetKey("left") || GetKey("a") ? 1f : 0f);
        }

        internal static void EndFrame()
        {
            _previous.Clear();
            _previous.UnionWith(_held);
        }

        internal static void Reset()
        {
            _held.Clear();
            _previous.Clear();
        }
    }
}
