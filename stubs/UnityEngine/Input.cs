// Stand-in for Unity's Input and KeyCode, written for this project. There is no keyboard: a test
// presses keys with Input.PressKey/ReleaseKey and the engine steps turn them into GetKeyDown answers.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        // Stand-in only: GetKeyDown is true during the next engine step.
        public static void PressKey(KeyCode key)
        {
            s_Held.Add(key);
            s_PendingDown.Add(key);
        }

        // Stand-in only: the key goes up.
        public static void ReleaseKey(KeyCode key)
        {
            s_Held.Remove(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return s_Held.Contains(key);
        }

        internal static void BeginStep()
        {
            s_Down = s_PendingDown;
            s_PendingDown = new HashSet<KeyCode>();
        }

        internal static void EndStep()
        {
            s_Down.Clear();
        }

        internal static void ResetKeys()
        {
            s_Held.Clear();
            s_PendingDown.Clear();
            s_Down.Clear();
        }
    }

    // Common key codes with Unity's values, so config files can name them.
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
