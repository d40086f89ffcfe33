// Stand-in for Unity's Input, Touch, TouchPhase and KeyCode. The host sets what the player does for
// each frame: keys released, touches and the acceleration.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static Touch[] _touches = new Touch[0];

        /// <summary>Not part of Unity: the keys the host releases in this frame.</summary>
        public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static Touch[] touches
        {
            get { return _touches; }
            set { _touches = value; }
        }

        public static int touchCount
        {
            get { return _touches.Length; }
        }

        public static Vector3 acceleration { get; set; }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        Space = 32,
        S = 115,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }
}
