using UnityEngine;

/// <summary>
/// A place on the stage where the player stands; the links are where a swipe hops to (none: no hop).
/// </summary>
public class StageStandPosition : MonoBehaviour
{
    public StageStandPosition LinkLeft;
    public StageStandPosition LinkRight;
    public StageStandPosition LinkUp;
    public StageStandPosition LinkDown;
}
