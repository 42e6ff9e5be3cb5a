using UnityEngine;

/// <summary>
/// Base of the panels; a panel is shown while its GameObject is active.
/// </summary>
public class UIPanel : MonoBehaviour
{
    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    public void OpenPanel()
    {
        this.gameObject.SetActive(true);
    }

    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
    }
}
