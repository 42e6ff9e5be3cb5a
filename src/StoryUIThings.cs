/*
 * Hides every direct child of this object on Awake, so they all start inactive.
 */
using UnityEngine;
using DG.Tweening;

public class StoryUIThings : MonoBehaviour
{

    // Use this for initialization
    public void Awake()
    {
        for(int i = 0; i < transform.childCount; i ++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

}
