using UnityEngine;

/// <summary>
/// Fires BulletCount bullets side by side at the enemy, from this point outside the player's collider.
/// </summary>
public class Gun : MonoBehaviour
{
    public Bullet BulletPrefab;
    public int BulletCount = 1;
    public float BulletSpacing = 0.4f;

    public void TriggerFireEffect()
    {
        FightStage stage = GamePlayCtrl.Instance.FTStage;
        for (int i = 0; i < BulletCount; i++)
        {
            Vector3 from = this.transform.position + new Vector3((i - (BulletCount - 1) / 2f) * BulletSpacing, 0f, 0f);
            stage.FireBullet(BulletPrefab, from, stage.EnemyRuntime.transform.position);
        }
    }
}
