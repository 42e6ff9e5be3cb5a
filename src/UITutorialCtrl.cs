/*
 * Finds a tutorial overlay by the name of a direct child and opens it. Unknown names do nothing.
 */
using UnityEngine;

public class UITutorialCtrl : MonoBehaviour
{
    /// <summary>
    /// 通过名字获取遮罩
    /// </summary>
    public UITutorialPanel GetMaskPanelByName(string name)
    {
        // Find with a plain name searches only direct children. The result is null if the child
        // has no UITutorialPanel.
        Transform tfTarMask = this.transform.Find(name);
        if (tfTarMask != null)
        {
            UITutorialPanel targetMask = tfTarMask.GetComponent<UITutorialPanel>();
            return targetMask;
        }
        return null;
    }

    /// <summary>
    /// Show遮罩
    /// </summary>
    public void OpenTutorail(string name)
    {
        UITutorialPanel tar = GetMaskPanelByName(name);
        if (tar != null)
        {
            tar.OpenPanel();
        }
    }

}
