using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's scene afresh, with empty preferences, one frame in.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        EngineHost.Listener = Program.Heard.Add;
        Load(null);
    }

    protected static void Load(string prefsFile)
    {
        Program.Heard.Clear();
        GameScene.Load(prefsFile);
        Program.Wait(Program.FrameTime);
    }

    /// <summary>
    /// Typed commands, as a player types them into the example.
    /// </summary>
    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.Null(Program.Do(command));
        }
    }

    protected static FightStage Stage
    {
        get { return GamePlayCtrl.Instance.FTStage; }
    }

    protected static Player Hero
    {
        get { return Stage.PlayerRuntime; }
    }

    /// <summary>
    /// A fight whose enemy holds its fire, so only the test's bullets hit.
    /// </summary>
    protected static void QuietFight(int level)
    {
        Stage.EnemyPrefabs[level - 1].FireInterval = 1000f;
        GamePlayCtrl.Instance.StartFight(level);
    }

    /// <summary>
    /// The bullet of that level's enemy, fired from just above the player.
    /// </summary>
    protected static void Hit(int enemyLevel)
    {
        Vector3 at = Hero.transform.position;
        Stage.FireBullet(Stage.EnemyPrefabs[enemyLevel - 1].BulletPrefab, at + new Vector3(0f, 1.5f), at);
        Program.Wait(0.5f);
    }

    protected static void MoveTo(string position)
    {
        Hero.SetInitPosition(Stage.transform.Find(position).GetComponent<StageStandPosition>());
    }
}
