/*
 * Shrinks a progress bar's width over Duration seconds of unscaled time after each enable. When
 * time runs out it shows an optional follow-up object and deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICountDownTip : MonoBehaviour
{
    public Image Progress;
    public float ProgressLen = 360f;
    public float Duration = 3f;

    public GameObject OnCountDownEndShow;

    protected float startAt;

    public void OnEnable()
    {
        if( OnCountDownEndShow != null )
        {
            OnCountDownEndShow.SetActive(false);
        }

        // Because the start time is reset here, each reactivation runs a full countdown from a
        // full-width bar.
        startAt = Time.unscaledTime;

        RectTransform prog = Progress.transform as RectTransform;
        prog.sizeDelta = new Vector2(ProgressLen, prog.sizeDelta.y);
    }

    protected void Update()
    {
        RectTransform prog = Progress.transform as RectTransform;
        if( startAt + Duration <= Time.unscaledTime )
        {
            prog.sizeDelta = new Vector2(0f, prog.sizeDelta.y);

            if( OnCountDownEndShow != null )
            {
                OnCountDownEndShow.SetActive(true);
            }
            this.gameObject.SetActive(false);
        }
        else
        {
            // This is the fraction of time left. For example, Duration 3 with 1 second elapsed
            // gives 2/3, so a 360-wide bar is drawn 240 wide.
            float ratio = (startAt + Duration - Time.unscaledTime) / Duration;
            prog.sizeDelta = new Vector2(ratio * ProgressLen, prog.sizeDelta.y);
        }
    }

}
