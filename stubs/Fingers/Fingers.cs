// Replacement for Fingers (DigitalRubyShared): a small working gesture recogniser, only what the
// game calls. The host feeds touches in (screen pixels); on release a short press that hardly moved
// is a tap, and a move of at least MinimumDistanceUnits inches, mostly along one axis, a swipe.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRubyShared
{
    public enum GestureRecognizerState
    {
        Possible,
        Ended
    }

    public enum SwipeGestureRecognizerDirection
    {
        Left,
        Right,
        Down,
        Up
    }

    public delegate void GestureRecognizerStateUpdatedDelegate(GestureRecognizer gesture);

    public abstract class GestureRecognizer
    {
        public GestureRecognizerState State { get; private set; }
        public float FocusX { get; private set; }
        public float FocusY { get; private set; }
        public float StartFocusX { get; private set; }
        public float StartFocusY { get; private set; }
        public float VelocityX { get; private set; }
        public float VelocityY { get; private set; }

        public event GestureRecognizerStateUpdatedDelegate StateUpdated;

        /// <summary>
        /// dx, dy in inches, seconds the touch lasted.
        /// </summary>
        protected abstract bool Recognizes(float dx, float dy, float seconds);

        internal void TouchEnded(float startX, float startY, float x, float y, float seconds)
        {
            if (Recognizes((x - startX) / Screen.dpi, (y - startY) / Screen.dpi, seconds))
            {
                StartFocusX = startX;
                StartFocusY = startY;
                FocusX = x;
                FocusY = y;
                VelocityX = seconds > 0f ? (x - startX) / seconds : 0f;
                VelocityY = seconds > 0f ? (y - startY) / seconds : 0f;
                State = GestureRecognizerState.Ended;
                if (StateUpdated != null)
                {
                    StateUpdated(this);
                }
                State = GestureRecognizerState.Possible;
            }
        }
    }

    public class TapGestureRecognizer : GestureRecognizer
    {
        private const float MaxInches = 0.05f;
        private const float MaxSeconds = 0.5f;

        protected override bool Recognizes(float dx, float dy, float seconds)
        {
            return seconds <= MaxSeconds && dx * dx + dy * dy <= MaxInches * MaxInches;
        }
    }

    public class SwipeGestureRecognizer : GestureRecognizer
    {
        public SwipeGestureRecognizerDirection Direction;
        public float MinimumDistanceUnits = 0.25f;
        /// <summary>
        /// The move along the direction must be at least this many times the move across it.
        /// </summary>
        public float DirectionThreshold = 1.5f;

        protected override bool Recognizes(float dx, float dy, float seconds)
        {
            if (dx * dx + dy * dy < MinimumDistanceUnits * MinimumDistanceUnits)
            {
                return false;
            }
            bool horizontal = Direction == SwipeGestureRecognizerDirection.Left || Direction == SwipeGestureRecognizerDirection.Right;
            float along = horizontal ? dx : dy;
            float across = horizontal ? dy : dx;
            if (Direction == SwipeGestureRecognizerDirection.Left || Direction == SwipeGestureRecognizerDirection.Down)
            {
                along = -along;
            }
            return along > 0f && along >= System.Math.Abs(across) * DirectionThreshold;
        }
    }

    /// <summary>
    /// Holds the gestures; made on a GameObject of its own when first asked for.
    /// </summary>
    public class FingersScript : MonoBehaviour
    {
        private static FingersScript instance;
        private List<GestureRecognizer> gestures = new List<GestureRecognizer>();
        private float startX;
        private float startY;
        private float startTime;

        public bool ShowTouches;

        public static FingersScript Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("FingersScript").AddComponent<FingersScript>();
                }
                return instance;
            }
        }

        public void AddGesture(GestureRecognizer gesture)
        {
            gestures.Add(gesture);
        }

        public void RemoveGesture(GestureRecognizer gesture)
        {
            gestures.Remove(gesture);
        }

        /// <summary>
        /// A touch from the host, at screen pixels, timed on unscaled time.
        /// </summary>
        public void ProcessTouch(TouchPhase phase, float x, float y)
        {
            if (phase == TouchPhase.Began)
            {
                startX = x;
                startY = y;
                startTime = Time.unscaledTime;
            }
            else if (phase == TouchPhase.Ended)
            {
                foreach (GestureRecognizer gesture in gestures.ToArray())
                {
                    gesture.TouchEnded(startX, startY, x, y, Time.unscaledTime - startTime);
                }
            }
        }
    }
}
