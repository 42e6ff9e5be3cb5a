/*
 * Switches between the canvas's panels by GameObject name. StoryDirector and the game over panel
 * call OpenPanelByGOName to show themselves.
 */
using UnityEngine;

public class UIGameCanvas : MonoSingleton<UIGameCanvas>
{
    public UIAlert Alert;
    public UIPanelGamePlay PanelGamePlay;
    public UIPanelGameOver PanelGameOver;
    public UIPanelShop PanelShop;
    public CreditControl CreditControl;

    /// <summary>
    /// Shows the canvas's panel of that GameObject name; the other panels are closed first.
    /// </summary>
    public void OpenPanelByGOName(string name)
    {
        UIPanel target = null;
        for (int i = 0; i < this.transform.childCount; i++)
        {
            UIPanel panel = this.transform.GetChild(i).GetComponent<UIPanel>();
            // Only direct children with a UIPanel are considered. An unknown name closes every
            // panel and opens none.
            if (panel != null && panel.gameObject.name == name)
            {
                target = panel;
            }
            else if (panel != null)
            {
                panel.ClosePanel();
            }
        }
        if (target != null)
        {
            target.OpenPanel();
        }
    }
}
