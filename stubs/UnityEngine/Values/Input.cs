// Stands in for the Unity engine: UnityEngine.Input, Touch and KeyCode. A headless machine has no touch screen, mouse or
// keyboard: the player's typed lines press them (stand-in only: Press, MoveTo, Release, PressKey), as a phone's one finger
// (the touch and the mouse button 0 alike) and its back key. A press and a key go down for the frame that follows; the
// engine's frame loop lets a key up again at the end of that frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static bool held;
        static Vector2 at;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount => held ? 1 : 0;
        public static Touch[] touches => held ? new[] { new Touch { position = at } } : new Touch[0];
        public static Touch GetTouch(int index) => index >= 0 && index < touchCount ? touches[index] : throw new ArgumentException("Index out of bounds.");
        public static bool mousePresent => false;
        public static Vector3 mousePosition => at;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static float GetAxis(string axisName) => 0f;
        public static bool GetKey(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        // Stand-in only: the finger goes down at a screen point, moves, and lifts.
        public static void Press(Vector2 position)
        {
            held = true;
            at = position;
        }

        public static void MoveTo(Vector2 position) => at = position;
        public static void Release() => held = false;

        // Stand-in only: the key is down for the next frame.
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void EndFrame() => keysDown.Clear();

        internal static void Reset()
        {
            held = false;
            at = Vector2.zero;
            keysDown.Clear();
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
    }
}
