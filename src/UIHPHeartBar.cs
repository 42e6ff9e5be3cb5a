/*
 * Shows HP as a row of heart images. Init rebuilds one copy of HeartTmplt per max point.
 * SetHPCurrent then gives the first current hearts the full sprite and the rest the lost one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A heart per HP point, copied from HeartTmplt; lost ones show HeartLost.
/// </summary>
public class UIHPHeartBar : MonoBehaviour
{
    public Image HeartTmplt;
    public Sprite HeartFull;
    public Sprite HeartLost;
    protected List<Image> hearts = new List<Image>();

    public void Init(int max, int current)
    {
        for (int i = 0; i < hearts.Count; i++)
        {
            Destroy(hearts[i].gameObject);
        }
        hearts.Clear();
        for (int i = 0; i < max; i++)
        {
            Image heart = Instantiate(HeartTmplt, this.transform);
            heart.gameObject.SetActive(true);
            hearts.Add(heart);
        }
        SetHPCurrent(current);
    }

    public void SetHPCurrent(int current)
    {
        for (int i = 0; i < hearts.Count; i++)
        {
            // For example, max 3 and current 1 give heart 0 full and hearts 1 and 2 lost; a
            // current above max fills them all.
            hearts[i].sprite = i < current ? HeartFull : HeartLost;
        }
    }
}
