// Stand-in for UnityEngine's Input (Unity engine): touches and keys fed by the host (Host.SetTouches,
// Host.PressKey); there is no mouse.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public Touch(int fingerId, Vector2 position, TouchPhase phase) : this()
        {
            this.fingerId = fingerId;
            this.position = position;
            this.phase = phase;
        }

        public int fingerId { get; set; }
        /// <summary>Screen pixels, origin at the bottom left.</summary>
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        static Touch[] current = new Touch[0];
        static Touch[] pending;
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static Touch[] touches
        {
            get { return (Touch[])current.Clone(); }
        }

        public static int touchCount
        {
            get { return current.Length; }
        }

        public static bool GetKey(KeyCode key)
        {
            return down.Contains(key);
        }

        /// <summary>
        /// Gives the same answer as GetKey, since a key is held only during the one Step after
        /// Host.PressKey; in Unity, GetKey stays true for as long as the key is held down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static Vector3 mousePosition
        {
            // Always zero, and the mouse-button queries below always return false; Unity reports
            // the real mouse.
            get { return Vector3.zero; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        internal static void SetTouches(Touch[] touches)
        {
            pending = touches == null ? new Touch[0] : (Touch[])touches.Clone();
        }

        internal static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        /// <summary>Start of a frame: newly set touches, or the old ones rolled over; keys pressed since the last frame.</summary>
        internal static void RollOver()
        {
            if (pending != null)
            {
                current = pending;
                pending = null;
            }
            else if (current.Length > 0)
            {
                List<Touch> still = new List<Touch>();
                foreach (Touch touch in current)
                {
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        continue;
                    Touch held = touch;
                    held.phase = TouchPhase.Stationary;
                    still.Add(held);
                }
                current = still.ToArray();
            }
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Reset()
        {
            current = new Touch[0];
            pending = null;
            pressed.Clear();
            down.Clear();
        }
    }
}
