/*
 * Bobs this object 15 units up and down forever, taking 0.3 seconds each way.
 */
using UnityEngine;
using DG.Tweening;

public class UIConversationEndTip : MonoBehaviour
{

    void Start()
    {
        transform.DOLocalMoveY(transform.localPosition.y + 15f, 0.3f)
            .SetLoops(-1, LoopType.Yoyo);
    }

}
