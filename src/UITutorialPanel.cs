/*
 * Each time this tutorial panel opens, it activates its countdown tip, which starts a new
 * countdown if the tip was inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITutorialPanel : UIPanel
{
    public UICountDownTip CountDownTip;

    protected override void OnEnable()
    {
        base.OnEnable();
        CountDownTip.gameObject.SetActive(true);

    }



}
