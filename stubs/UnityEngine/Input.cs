// Stand-in for UnityEngine's Input: keys and touches, set by the host or a test for the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static Touch[] touches = new Touch[0];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];

        public static bool GetKey(KeyCode key) => keysDown.Contains(key);

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static void SetTouches(params Touch[] frameTouches)
        {
            touches = frameTouches ?? new Touch[0];
        }

        public static void SetKeyDown(KeyCode key)
        {
            keysDown.Add(key);
        }

        internal static void Clear()
        {
            touches = new Touch[0];
            keysDown.Clear();
        }
    }
}
