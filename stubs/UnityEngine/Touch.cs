// Stand-in for UnityEngine's Touch and TouchPhase: one finger on the screen during a frame.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }
    }
}
