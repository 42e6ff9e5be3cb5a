using UnityEngine.UI;

public class UIPanelGameOver : UIPanel
{
    public enum EDeadBy
    {
        Infection = 0,
        Backstab = 1
    }

    public Text TxtDeadBy;

    /// <summary>
    /// Opens the panel with the cause and lays the player down, which also stops its input.
    /// </summary>
    public void ShowGameEnd(EDeadBy deadBy)
    {
        UIGameCanvas.Instance.OpenPanelByGOName(this.gameObject.name);
        if (deadBy == EDeadBy.Backstab)
        {
            TxtDeadBy.text = "你被背刺了";
        }
        else
        {
            TxtDeadBy.text = "你被感染了";
        }
        GamePlayCtrl.Instance.FTStage.PlayerRuntime.DoActionLayDown();
    }
}
