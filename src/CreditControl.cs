/// <summary>
/// The credits panel; its back button opens UIPanelMain.
/// </summary>
public class CreditControl : UIPanel
{
    public void ShowInMenuPanel()
    {
        UIGameCanvas.Instance.OpenPanelByGOName(this.gameObject.name);
    }
}
