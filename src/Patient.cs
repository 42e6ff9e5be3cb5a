using UnityEngine;

/// <summary>
/// A patient on the stage; the player next to it gets it up.
/// </summary>
public class Patient : MonoBehaviour
{
    public enum EState
    {
        LayDown = 0,
        Standing = 1
    }

    public EState State = EState.LayDown;

    public void DoSaveAction()
    {
        this.State = EState.Standing;
    }
}
