/*
 * Base shield: for each damaging bullet not already in its hit record, it runs HitByBullet, which
 * plays a sound and a particle at the bullet, and then tells the bullet it hit something.
 * Subclasses override HitByBullet and call base to keep these effects.
 */
using UnityEngine;

public class ShieldThing : MonoBehaviour
{
    protected BulletHitRecorder BulletHitRec = new BulletHitRecorder();

    public void OnTriggerEnter2D(Collider2D collision)
    {
        Bullet bu = collision.GetComponent<Bullet>();
        if (bu != null && bu.CanDamage && BulletHitRec.HasExist(bu.Idx) == false)
        {
            HitByBullet(bu);

            // FINAL: update rec info
            bu.OnHitSomething();
        }
    }

    protected virtual void HitByBullet(Bullet bu)
    {
        GamePlayCtrl.Instance.SoundFXLib.PlaySoundFX("BulletHit.Shield");
        GamePlayCtrl.Instance.ParticleFXLib.FetchAndPlay("EnemyHits.ShieldHit", GamePlayCtrl.Instance.FTStage.ParticleFXRuntimeParent,
            bu.transform.position, true);
    }
}
