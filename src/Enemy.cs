using UnityEngine;

/// <summary>
/// The level's boss: fires its bullet at the player every FireInterval seconds while the fight runs,
/// and at once when its NTF shield is hit; its death wins the fight.
/// </summary>
public class Enemy : Creature, IShieldNTF
{
    public Bullet BulletPrefab;
    /// <summary>
    /// Outside its own collider and shields.
    /// </summary>
    public Transform FirePoint;
    public float FireInterval = 3f;
    protected float nextFireAt;

    protected override void Awake()
    {
        base.Awake();
        this.nextFireAt = Time.time + FireInterval;

        // the shields tell their owner
        foreach (NTFShieldThing shield in GetComponentsInChildren<NTFShieldThing>(true))
        {
            shield.ToNTF = this;
        }
    }

    protected override void Update()
    {
        base.Update();
        if (this.nextFireAt <= Time.time)
        {
            Fire();
        }
    }

    public void Fire()
    {
        this.nextFireAt = Time.time + FireInterval;
        if (GamePlayCtrl.Instance.IsGamePlaying)
        {
            FightStage stage = GamePlayCtrl.Instance.FTStage;
            stage.FireBullet(BulletPrefab, FirePoint.position, stage.PlayerRuntime.transform.position);
        }
    }

    public void OnShieldOnHitDo()
    {
        Fire();
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        Bullet bu = collision.GetComponent<Bullet>();
        if (bu != null && bu.CanDamage && this.BulletHitRec.HasExist(bu.Idx) == false)
        {
            ReduceHP(bu.GetAtt());
            UIGameCanvas.Instance.PanelGamePlay.RefreshEnemyHPBar();
            bu.OnHitSomething();
        }
    }

    public override void Die()
    {
        GamePlayCtrl.Instance.WinFight();
    }
}
