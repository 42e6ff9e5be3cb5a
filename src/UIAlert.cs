/*
 * Shows a text alert for a set span of unscaled time, then Update hides it. A nextHideTime of -1
 * means no hide is pending.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAlert : MonoBehaviour {

    public Text AlertInfo;
    protected float nextHideTime = -1f;

    public void ShowAlertInfo(string info, float stayDuration = 2.2f)
    {
        this.CancelInvoke();
        this.gameObject.SetActive(true);
        AlertInfo.text = info;
        // Unscaled time keeps the countdown running even while Time.timeScale is 0.
        nextHideTime = Time.unscaledTime + stayDuration;
    }

    public void HideSelf()
    {
        nextHideTime = -1f;
        this.gameObject.SetActive(false);
    }


    private void Update()
    {
        if( nextHideTime > 0.01f && nextHideTime <= Time.unscaledTime )
        {
            HideSelf();
        }
    }

}
