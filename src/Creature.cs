/*
 * Tracks a fighter's hit points. HPCurr starts at HPMax in Awake, and ReduceHP lowers it, clamps
 * it at 0 and calls the overridable Die.
 */
using UnityEngine;

/// <summary>
/// A fighter with HP; at 0 HP it dies.
/// </summary>
public class Creature : MonoBehaviour
{
    public int HPMax = 3;
    public int HPCurr;
    public SpriteRenderer SR;
    public Rigidbody2D RGDBody;
    public SpriteAnim SAnim;
    protected BulletHitRecorder BulletHitRec = new BulletHitRecorder();

    protected virtual void Awake()
    {
        this.HPCurr = this.HPMax;
    }

    protected virtual void Update()
    {
    }

    public virtual void ReduceHP(int reduce = 1)
    {
        this.HPCurr -= reduce;
        // A hit after death calls Die again, since HPCurr stays at 0.
        if (this.HPCurr <= 0)
        {
            this.HPCurr = 0;
            Die();
        }
    }

    public virtual void Die()
    {
    }

    public bool HasDead()
    {
        return this.HPCurr <= 0;
    }
}
