/*
 * Freezes gameplay by setting Time.timeScale to 0 while the panel is enabled, and sets it back to
 * 1 when the panel is disabled. Its buttons resume, restart the last level, or end the fight and
 * return to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIPanelPause : UIPanel
{

    protected override void OnDisable()
    {
        base.OnDisable();
        // This sets the scale to 1, not to whatever value it had before the pause.
        Time.timeScale = 1f;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // time stands still while the panel is open
        Time.timeScale = 0f;
        GameSoundFXPlayer.PlaySoundFX(GamePlayCtrl.Instance.SoundFXLib, "UI.Pause", true);
    }

    public void ResumeGamePlay()
    {
        UIGameCanvas.Instance.OpenPanelByGOName("UIPanelGamePlay");
    }

    public void RestartFight()
    {
        GamePlayCtrl.Instance.StartFight(GamePlayCtrl.Instance.LastLevelPlay);
    }

    public void ReturnToMainMenu()
    {
        GamePlayCtrl.Instance.EndFight();
        UIGameCanvas.Instance.OpenPanelByGOName("UIPanelMain");
    }

}
