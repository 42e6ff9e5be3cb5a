/*
 * A shield that grows to ScaleBiggerSize when hit and returns to normal scale ScaleBiggerDuration
 * seconds later. Each hit while already big restarts the timer, and Update resets the shield once
 * the time passes.
 */
using UnityEngine;

public class ScalerShieldThing : ShieldThing
{
    public enum EState
    {
        Normal = 0,
        Bigger = 1
    }

    public EState State;
    public float ScaleBiggerSize = 2f;
    public float ScaleBiggerDuration = 5f;
    /// <summary>
    /// Time to go back to normal scale; -1 means no reset is pending.
    /// </summary>
    protected float resumeNormalAt = -1f;

    public void StartBigger()
    {
        State = EState.Bigger;
        this.transform.localScale = new Vector3(ScaleBiggerSize, ScaleBiggerSize, ScaleBiggerSize);
        resumeNormalAt = Time.time + ScaleBiggerDuration;
    }

    public void ResumeNormal()
    {
        State = EState.Normal;
        this.transform.localScale = Vector3.one;
    }

    protected void Update()
    {
        if (resumeNormalAt > 0f && resumeNormalAt <= Time.time)
        {
            resumeNormalAt = -1f;
            // Clears the timer first, so the reset runs once.
            ResumeNormal();
        }
    }

    protected override void HitByBullet(Bullet bu)
    {
        base.HitByBullet(bu);

        if (State == EState.Normal)
        {
            StartBigger();
        }
        else
        {
            // already bigger: extend the duration
            resumeNormalAt = Time.time + ScaleBiggerDuration;
        }
    }
}
