using UnityEngine;

/// <summary>
/// The ground of the fights: makes the fighters and bullets from prefabs under FightRuntimeParent,
/// where they stay until the next fight clears them.
/// </summary>
public class FightStage : MonoBehaviour
{
    public Player PlayerPrefab;
    /// <summary>
    /// The enemy of each level, from level 1.
    /// </summary>
    public Enemy[] EnemyPrefabs;
    public StageStandPosition StartPosition;
    public Transform FightRuntimeParent;
    public Transform ParticleFXRuntimeParent;
    public Player PlayerRuntime;
    public Enemy EnemyRuntime;
    public int LevelNum;

    public void MakeFighters(int level)
    {
        this.LevelNum = level;
        this.PlayerRuntime = Instantiate(PlayerPrefab, FightRuntimeParent);
        this.PlayerRuntime.SetInitPosition(StartPosition);
        this.EnemyRuntime = Instantiate(EnemyPrefabs[level - 1], FightRuntimeParent);
        this.PlayerRuntime.StartFillBullet();

        // the patients lie down again for each fight
        foreach (Patient patient in GetComponentsInChildren<Patient>())
        {
            patient.State = Patient.EState.LayDown;
        }
    }

    public void ClearFight()
    {
        for (int i = 0; i < FightRuntimeParent.childCount; i++)
        {
            Destroy(FightRuntimeParent.GetChild(i).gameObject);
        }
    }

    public void StopInputCtrl()
    {
        this.PlayerRuntime.GetComponent<PlayerInputCtrl>().ControlAble = false;
    }

    public Bullet FireBullet(Bullet prefab, Vector3 from, Vector3 to)
    {
        Bullet bullet = Instantiate(prefab, FightRuntimeParent);
        bullet.transform.position = from;
        bullet.Direction = (to - from).normalized;
        return bullet;
    }
}
