/*
 * Turns touch gestures from the DigitalRubyShared gesture library into player actions: a tap
 * shoots and swipes in four directions move. Start creates the tap recognizer and the four swipe
 * recognizers and registers them with the shared FingersScript instance, and OnDestroy removes
 * them again. Each callback acts only when ControlAble is true and the gesture has reached Ended,
 * then calls the matching Player method, which makes its own Standing check.
 */
using UnityEngine;

public class PlayerInputCtrl : MonoBehaviour
{
    /// <summary>
    /// When false, every gesture callback returns early, so the player ignores taps and swipes.
    /// </summary>
    public bool ControlAble = true;
    /// <summary>
    /// Falls back to the Player on the same GameObject in Start if not assigned.
    /// </summary>
    public Player PlayerRuntime;

    // gesture input impliment
    protected DigitalRubyShared.TapGestureRecognizer tapGesture;
    protected DigitalRubyShared.SwipeGestureRecognizer swipeLeftGesture;
    protected DigitalRubyShared.SwipeGestureRecognizer swipeRightGesture;
    protected DigitalRubyShared.SwipeGestureRecognizer swipeUpGesture;
    protected DigitalRubyShared.SwipeGestureRecognizer swipeDownGesture;

    private void Start()
    {
        if (PlayerRuntime == null)
        {
            // Runs before the gestures are created, so the callbacks have a target once they can
            // fire.
            PlayerRuntime = this.GetComponent<Player>();
        }

        // gesture input impliment
        this.CreateTapGesture();
        this.CreateSwipeGesture();
    }

    private void OnDestroy()
    {
        // gesture input impliment
        DigitalRubyShared.FingersScript.Instance.RemoveGesture(tapGesture);
        DigitalRubyShared.FingersScript.Instance.RemoveGesture(swipeLeftGesture);
        DigitalRubyShared.FingersScript.Instance.RemoveGesture(swipeRightGesture);
        DigitalRubyShared.FingersScript.Instance.RemoveGesture(swipeUpGesture);
        DigitalRubyShared.FingersScript.Instance.RemoveGesture(swipeDownGesture);
    }

    // Start Gesture ====>>

    private void TapGestureCallback(DigitalRubyShared.GestureRecognizer gesture)
    {
        if (ControlAble == false)
        {
            return;
        }

        // if we just ended
        if (gesture.State == DigitalRubyShared.GestureRecognizerState.Ended)
        {
            Debug.Log("Tapped at " + gesture.FocusX + "," + gesture.FocusY);
            // Player ignores this unless Standing, so taps during a hop or shot are dropped.
            this.PlayerRuntime.DoActionShoot();
        }
    }

    private void CreateTapGesture()
    {
        tapGesture = new DigitalRubyShared.TapGestureRecognizer();
        tapGesture.StateUpdated += TapGestureCallback;
        DigitalRubyShared.FingersScript.Instance.AddGesture(tapGesture);

        // Turns off the library's on-screen touch markers.
        DigitalRubyShared.FingersScript.Instance.ShowTouches = false;
    }

    private void SwipeLeftGestureCallback(DigitalRubyShared.GestureRecognizer gesture)
    {
        if (ControlAble == false)
        {
            return;
        }

        // if we just ended
        if (gesture.State == DigitalRubyShared.GestureRecognizerState.Ended)
        {
            Debug.Log("Swiped Left from " + gesture.StartFocusX + "," + gesture.StartFocusY + " to " +
                gesture.FocusX + "," + gesture.FocusY + "; velocity: " + swipeLeftGesture.VelocityX + "," +
                swipeLeftGesture.VelocityY);
            // Player ignores this unless Standing and a left link exists.
            this.PlayerRuntime.DoActionMoveLeft();
        }
    }

    private void SwipeRightGestureCallback(DigitalRubyShared.GestureRecognizer gesture)
    {
        if (ControlAble == false)
        {
            return;
        }

        if (gesture.State == DigitalRubyShared.GestureRecognizerState.Ended)
        {
            Debug.Log("Swiped Right from " + gesture.StartFocusX + "," + gesture.StartFocusY + " to " +
                gesture.FocusX + "," + gesture.FocusY + "; velocity: " + swipeRightGesture.VelocityX + "," +
                swipeRightGesture.VelocityY);
            this.PlayerRuntime.DoActionMoveRight();
        }
    }

    private void SwipeUpGestureCallback(DigitalRubyShared.GestureRecognizer gesture)
    {
        if (ControlAble == false)
        {
            return;
        }

        // if we just ended
        if (gesture.State == DigitalRubyShared.GestureRecognizerState.Ended)
        {
            Debug.Log("Swiped Up from " + gesture.StartFocusX + "," + gesture.StartFocusY + " to " +
                gesture.FocusX + "," + gesture.FocusY + "; velocity: " + swipeUpGesture.VelocityX + "," +
                swipeUpGesture.VelocityY);
            this.PlayerRuntime.DoActionMoveUp();
        }
    }

    private void SwipeDownGestureCallback(DigitalRubyShared.GestureRecognizer gesture)
    {
        if (ControlAble == false)
        {
            return;
        }

        // if we just ended
        if (gesture.State == DigitalRubyShared.GestureRecognizerState.Ended)
        {
            Debug.Log("Swiped Down from " + gesture.StartFocusX + "," + gesture.StartFocusY + " to " +
                gesture.FocusX + "," + gesture.FocusY + "; velocity: " + swipeDownGesture.VelocityX + "," +
                swipeDownGesture.VelocityY);
            this.PlayerRuntime.DoActionMoveDown();
        }
    }

    private void CreateSwipeGesture()
    {
        // Minimum swipe travel shared by all four directions, in the library's distance units.
        float distance = 0.08f;
        swipeLeftGesture = new DigitalRubyShared.SwipeGestureRecognizer();
        swipeLeftGesture.Direction = DigitalRubyShared.SwipeGestureRecognizerDirection.Left;
        swipeLeftGesture.StateUpdated += SwipeLeftGestureCallback;
        swipeLeftGesture.MinimumDistanceUnits = distance;
        swipeLeftGesture.DirectionThreshold = 1.0f; // allow a swipe slightly off of horizontal to count
        DigitalRubyShared.FingersScript.Instance.AddGesture(swipeLeftGesture);

        swipeRightGesture = new DigitalRubyShared.SwipeGestureRecognizer();
        swipeRightGesture.Direction = DigitalRubyShared.SwipeGestureRecognizerDirection.Right;
        swipeRightGesture.StateUpdated += SwipeRightGestureCallback;
        swipeRightGesture.MinimumDistanceUnits = distance;
        swipeRightGesture.DirectionThreshold = 1.0f; // allow a swipe slightly off of horizontal to count
        DigitalRubyShared.FingersScript.Instance.AddGesture(swipeRightGesture);

        swipeUpGesture = new DigitalRubyShared.SwipeGestureRecognizer();
        swipeUpGesture.Direction = DigitalRubyShared.SwipeGestureRecognizerDirection.Up;
        swipeUpGesture.StateUpdated += SwipeUpGestureCallback;
        swipeUpGesture.MinimumDistanceUnits = distance;
        // Same direction tolerance as the horizontal swipes.
        swipeUpGesture.DirectionThreshold = 1.0f;
        DigitalRubyShared.FingersScript.Instance.AddGesture(swipeUpGesture);

        swipeDownGesture = new DigitalRubyShared.SwipeGestureRecognizer();
        swipeDownGesture.Direction = DigitalRubyShared.SwipeGestureRecognizerDirection.Down;
        swipeDownGesture.StateUpdated += SwipeDownGestureCallback;
        swipeDownGesture.MinimumDistanceUnits = distance;
        swipeDownGesture.DirectionThreshold = 1.0f;
        DigitalRubyShared.FingersScript.Instance.AddGesture(swipeDownGesture);
    }

    // <<==== End Gesture

    public void FixedUpdate()
    {
        // All input arrives through the gesture callbacks, so this check has nothing after it.
        if (!ControlAble) return;
    }

    public void Update()
    {
    }
}
