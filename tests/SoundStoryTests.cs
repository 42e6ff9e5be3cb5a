/*
 * Checks sound effects, music, pooled particle effects, HP-bar teardown and the story shown before
 * a level, all on the scene that the Play base reloads for each test. Sounds and music are seen as
 * "play: " entries in Program.Heard. Effects are checked by comparing the GameObjects the pool
 * hands back. The story is checked by which step texts Program.Shown finds as BtnStoryNext is
 * clicked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundStoryTests : Play
{
    [Fact]
    public void EveryNamedSoundReachesTheSpeaker()
    {
        string[] names = { "Player.PlayerShoot", "Player.PlayerJump", "Player.PlayerOnHit", "Player.PlayerLayDown", "BulletHit.Shield", "UI.StartGame", "UI.Pause", "Purchase", "FinalBossChangeBody" };
        // Clearing first means the list must hold exactly one entry per name, in the same order.
        Program.Heard.Clear();
        foreach (string name in names)
        {
            GameSoundFXPlayer.PlaySoundFX(GamePlayCtrl.Instance.SoundFXLib, name, true);
        }
        Assert.Equal(names.Select(n => "play: " + n), Program.Heard);
    }

    [Fact]
    public void MusicLoopsAndAskingAgainForThePlayingOneDoesNotRestartIt()
    {
        BGMMgr.Instance.PlayBGM("MainTheme");
        // Opening the shop for level 5 switches to the DoNotRun loop, and MainTheme must appear
        // only once.
        UIGameCanvas.Instance.PanelShop.OpenForNextLevel(5);
        Assert.Equal(new[] { "play: MainTheme (loop)", "play: DoNotRun (loop)" }, Program.Heard);
    }

    [Fact]
    public void EffectsArePooledRecycledAndReused()
    {
        ParticleFXLib fx = GamePlayCtrl.Instance.ParticleFXLib;
        Transform parent = Stage.ParticleFXRuntimeParent;
        // Two fetches before either finishes must give different objects. The first is placed
        // under the given parent at the given position.
        GameObject first = fx.FetchAndPlay("EnemyHits.ShieldHit", parent, new Vector3(1f, 2f), true);
        GameObject second = fx.FetchAndPlay("EnemyHits.ShieldHit", parent, Vector3.zero, false);
        Assert.NotSame(first, second);
        Assert.Same(parent, first.transform.parent);
        Assert.Equal(2f, first.transform.position.y);
        // After 1.1 seconds the first effect is inactive and the next fetch hands it back, while
        // the second is still active.
        Program.Wait(1.1f);
        Assert.False(first.activeSelf);
        Assert.True(second.activeSelf);
        Assert.Same(first, fx.FetchAndPlay("EnemyHits.ShieldHit", parent, Vector3.zero, false));

        // On the effect object DestroyMe leaves it deactivated. On a plain new object it destroys
        // it by the next frame, which Unity's overloaded == then reports as null.
        first.AddComponent<SRHPBar>().DestroyMe();
        Assert.False(first.activeSelf);
        SRHPBar bar = new GameObject("Bar").AddComponent<SRHPBar>();
        bar.DestroyMe();
        Program.Wait(Program.FrameTime);
        Assert.True(bar == null);
    }

    [Fact]
    public void StoryBeforeANewLevelShowsItsStepsOneByOneThenTheFightStarts()
    {
        UIGameCanvas.Instance.PanelShop.OpenForNextLevel(3);
        // Leaving the shop for level 3 the first time shows its story one step at a time before
        // the fight starts.
        Do("click BtnLeaveAndFight");
        Assert.NotNull(Program.Shown<Text>("Step0"));
        Assert.Null(Program.Shown<Text>("Step1"));
        Do("click BtnStoryNext", "wait 0.2");
        Assert.Null(Program.Shown<Text>("Step0"));
        Assert.True(Program.Shown<UIConversationEndTip>("Arrow").transform.localPosition.y > 0f);
        Do("click BtnStoryNext");
        Assert.True(GamePlayCtrl.Instance.IsGamePlaying);
        Assert.Equal(3, Stage.LevelNum);

        // The second time, the same level's story is skipped and the fight begins at once.
        UIGameCanvas.Instance.PanelShop.OpenForNextLevel(3);
        Do("click BtnLeaveAndFight");
        Assert.Null(Program.Shown<Button>("BtnStoryNext"));
        Assert.True(GamePlayCtrl.Instance.IsGamePlaying);
    }
}
