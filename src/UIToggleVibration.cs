/*
 * Keeps a UI toggle in step with the saved device-vibration setting: the toggle is loaded from the
 * saved config on Awake and on each enable, and each change is written back and saved.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIToggleVibration : MonoBehaviour
{
    public Toggle ToggleCmplt;
    protected void RefreshMe()
    {
        if (GameSaveData.GetSavedAppConfData().DeviceVibration)
            ToggleCmplt.isOn = true;
        else
            ToggleCmplt.isOn = false;
    }
    private void Awake()
    {
        if (ToggleCmplt == null)
        {
            ToggleCmplt = GetComponent<Toggle>();
        }

        // A new event drops any listeners set in the Inspector, so only OnToggleChange runs.
        ToggleCmplt.onValueChanged = new Toggle.ToggleEvent();
        ToggleCmplt.onValueChanged.AddListener(OnToggleChange);
        RefreshMe();
    }
    void OnEnable()
    {
        RefreshMe();
    }
    public void OnToggleChange(bool val)
    {
        GameSaveData.AppConfData theData = GameSaveData.GetSavedAppConfData();
        if (val)
            theData.DeviceVibration = true;
        else
            theData.DeviceVibration = false;

        GameSaveData.SaveAppConfData(theData);
    }
}
