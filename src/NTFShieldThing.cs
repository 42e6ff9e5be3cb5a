/*
 * A shield that, after the shared hit effects, passes each bullet hit to an optional listener.
 */
using UnityEngine;

public class NTFShieldThing : ShieldThing
{
    public IShieldNTF ToNTF;

    protected override void HitByBullet(Bullet bu)
    {
        base.HitByBullet(bu);

        // notify the owner
        if (ToNTF != null)
        {
            ToNTF.OnShieldOnHitDo();
        }
    }
}
