/*
 * Plays fights end to end and asserts on the results: money, hearts and item icons at fight start,
 * firing and moving, shields, wins and rewards, hits and game over, patients, timed effects and
 * pausing. Tests use helpers and fields from Play, such as QuietFight, MoveTo, Hit, Hero and
 * Stage. They move the clock with Program.Wait, then read UI fields, the hero and the stage.
 * Program.Heard is searched for entries such as "vibrate" and "play: ..." names.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests : Play
{
    /// <summary>
    /// Counts only images on active objects, because GetComponentsInChildren leaves inactive ones
    /// out by default; an inactive line counts 0.
    /// </summary>
    static int Icons(GridLayoutGroup line)
    {
        return line.GetComponentsInChildren<Image>().Length;
    }

    [Fact]
    public void FightStartAddsItemHeartsShowsIconsInRowsOfThreeAndUsesUpDoubleFire()
    {
        foreach (GameShop.EItemDefine item in new[] { GameShop.EItemDefine.Mask, GameShop.EItemDefine.Goggle, GameShop.EItemDefine.ProtectiveSuit, GameShop.EItemDefine.Shuanghuanglian, GameShop.EItemDefine.Shoes })
        {
            GameShop.SetPurchased(item, true);
        }
        GameSaveData.AddMoney(300);
        GamePlayCtrl.Instance.StartFight(3);
        UIPanelGamePlay play = UIGameCanvas.Instance.PanelGamePlay;
        Program.Wait(0.1f);
        Assert.Equal("300", play.TxtMoney.text);
        // Without purchases a fight starts at 4 hearts, as the pause test asserts; with these
        // items HPMax is 6.
        Assert.Equal(6, Hero.HPMax);
        Assert.Equal(6, play.PlayerHPBar.GetComponentsInChildren<Image>().Count(h => h.sprite.name == "Heart"));
        Assert.Equal(1f, play.EnemyHPSlider.value);
        // Four icons are split as 3 on the first line and 1 on the second.
        Assert.Equal(3, Icons(play.GLGLine1));
        Assert.Equal(1, Icons(play.GLGLine2));
        Assert.Same(Hero.ShuanghuanglianGun, Hero.UsingGun);
        // The double-fire item is used up at fight start: the hero holds its gun, while the saved
        // session no longer has it.
        Assert.False(GameSaveData.GetSavedSessionData().HasShuanghuanglian);
        Assert.Equal("[比鲁-M-斯]", play.LevelTip.text);
        Program.Wait(2.1f);
        Assert.Equal(0f, play.LevelTip.color.a);

        GamePlayCtrl.Instance.StartFight(1);
        Program.Wait(0.1f);
        Assert.Equal(6, Hero.HPMax);
        Assert.Equal(1, Icons(play.GLGLine1));
        Assert.Equal(0, Icons(play.GLGLine2));
    }

    [Fact]
    public void TapFiresOnlyAfterTheRefillAndSwipesHopAlongLinksWhileControlAble()
    {
        // A tap while the bullet fill bar is still shown fires nothing, yet the swipe down still
        // moves the hero to BottomMid.
        Do("wait 1", "click BtnTapContinue", "tap", "swipe down", "wait 0.3");
        Assert.DoesNotContain("play: Player.PlayerShoot", Program.Heard);
        Assert.True(Hero.BulletFillBar.gameObject.activeSelf);
        Assert.Equal("BottomMid", Hero.StandingPos.name);
        Do("swipe up", "wait 0.4");
        Assert.Equal("TopMid", Hero.StandingPos.name);

        // Five seconds later the bar is hidden, so the tap fires: the enemy drops to 1 HP and the
        // bar shows again.
        Do("wait 5");
        Assert.False(Hero.BulletFillBar.gameObject.activeSelf);
        Do("tap", "wait 1");
        Assert.Contains("play: Player.PlayerShoot", Program.Heard);
        Assert.Equal(1, Stage.EnemyRuntime.HPCurr);
        Assert.True(Hero.BulletFillBar.gameObject.activeSelf);

        // With input control stopped, a swipe left leaves the hero at TopMid.
        Stage.StopInputCtrl();
        Do("swipe left", "wait 0.3");
        Assert.Equal("TopMid", Hero.StandingPos.name);
    }

    [Fact]
    public void ShotsAtTheShieldedBossHitEachShieldOrThroughTheOpenLaneTheBoss()
    {
        QuietFight(3);
        Enemy enemy = Stage.EnemyRuntime;
        // From BottomMid the shot meets a shield: one particle effect appears, one bullet moves
        // downward afterward and the boss keeps 3 HP.
        MoveTo("BottomMid");
        Hero.Shoot();
        Program.Wait(1f);
        Assert.Contains("play: BulletHit.Shield", Program.Heard);
        Assert.Single(Stage.ParticleFXRuntimeParent.GetComponentsInChildren<PoolItemTag>());
        Assert.Single(Stage.FightRuntimeParent.GetComponentsInChildren<Bullet>(), b => b.Direction.y < 0f);
        Assert.Equal(3, enemy.HPCurr);

        Transform scaler = enemy.transform.Find("ScalerShield");
        // A shot from TopLeft widens ScalerShield to x 2; five seconds later it is back to 1.
        MoveTo("TopLeft");
        Hero.Shoot();
        Program.Wait(1f);
        Assert.Equal(2f, scaler.localScale.x);
        Program.Wait(5f);
        Assert.Equal(1f, scaler.localScale.x);

        MoveTo("TopRight");
        Hero.Shoot();
        Program.Wait(1f);
        Assert.Equal(3, enemy.HPCurr);

        // Only BottomRight gets through and costs one HP; the slider then shows 2 / 3, compared to
        // three decimals (0.667).
        MoveTo("BottomRight");
        Hero.Shoot();
        Program.Wait(1f);
        Assert.Equal(2, enemy.HPCurr);
        Assert.Equal(2f / 3f, UIGameCanvas.Instance.PanelGamePlay.EnemyHPSlider.value, 3);
    }

    [Fact]
    public void WinsPayAndLeadToFightTwoThenTheShopAndAfterFiveToTheMenu()
    {
        // Two shots win level 1 and pay 100. Killing the level 2 enemy then opens the shop, saves
        // level 3 to continue and raises the total to 300, so level 2 pays 200.
        QuietFight(1);
        Hero.Shoot();
        Program.Wait(1f);
        Hero.Shoot();
        Program.Wait(1f);
        Assert.Equal(2, Stage.LevelNum);
        Assert.Equal(100, GameSaveData.GetTotalMoney());

        Stage.EnemyRuntime.ReduceHP(Stage.EnemyRuntime.HPCurr);
        Assert.True(UIGameCanvas.Instance.PanelShop.gameObject.activeSelf);
        Assert.Equal(3, GameSaveData.GetSavedSessionData().ContinueLevel);
        Assert.Equal(300, GameSaveData.GetTotalMoney());

        // Winning level 5 counts one full pass, clears the continue level to 0 and returns to the
        // main menu.
        GamePlayCtrl.Instance.StartFight(5);
        Stage.EnemyRuntime.ReduceHP(Stage.EnemyRuntime.HPCurr);
        Assert.Equal(1, GameSaveData.GetSavedAppStatData().StoryAllPassTimes);
        Assert.Equal(0, GameSaveData.GetSavedSessionData().ContinueLevel);
        Assert.True(Object.FindObjectOfType<UIPanelMain>().gameObject.activeSelf);
        Assert.False(GamePlayCtrl.Instance.IsGamePlaying);
    }

    [Fact]
    public void EnemyFireCostsHeartsAndAtZeroItIsGameOverByInfection()
    {
        // Over 4.5 seconds, enemy fire takes one heart (4 to 3) with a vibration, and the fourth
        // heart image, index 3, shows HeartLost.
        Do("wait 1", "click BtnTapContinue", "wait 4.5");
        Assert.Equal(3, Hero.HPCurr);
        Assert.Contains("vibrate", Program.Heard);
        Assert.Equal("HeartLost", UIGameCanvas.Instance.PanelGamePlay.PlayerHPBar.GetComponentsInChildren<Image>()[3].sprite.name);

        Assert.True(Hero.SR.color.a < 1f);
        Hero.HPCurr = 1;
        Do("wait 3");
        Assert.Equal("你被感染了", UIGameCanvas.Instance.PanelGameOver.TxtDeadBy.text);
        Assert.Contains("play: Player.PlayerLayDown", Program.Heard);
        Assert.False(Hero.GetComponent<PlayerInputCtrl>().ControlAble);
        Assert.False(GamePlayCtrl.Instance.IsGamePlaying);
        // After game over, a further Hit still lowers HP, here from 1 to 0.
        Hit(1);
        Assert.Equal(0, Hero.HPCurr);
        Do("click BtnBackToMenu");
        Assert.NotNull(Program.Shown<Button>("BtnStartGame"));
    }

    [Fact]
    public void ShoesSpareOneLandingBulletHitsSpareAWhileAlcoholTakesNoHPAndTheMadManStabsThrough()
    {
        // With shoes, the first Hit(2) leaves 4 HP and uses the shoes up. A second Hit(2) at once
        // costs nothing, and one 0.5 seconds later costs one HP.
        GameShop.SetPurchased(GameShop.EItemDefine.Shoes, true);
        QuietFight(2);
        Hit(2);
        Assert.Equal(4, Hero.HPCurr);
        Assert.False(GameSaveData.GetSavedSessionData().HasShoes);
        Hit(2);
        Assert.Equal(4, Hero.HPCurr);
        Program.Wait(0.5f);
        Hit(2);
        Assert.Equal(3, Hero.HPCurr);

        // Under alcohol, Hit(1) takes nothing but Hit(4) still takes one HP; at 1 HP, Hit(4) ends
        // the fight with its own TxtDeadBy text.
        Hero.StartAlcoholImmortal();
        Program.Wait(1f);
        Hit(1);
        Assert.Equal(3, Hero.HPCurr);
        Hit(4);
        Assert.Equal(2, Hero.HPCurr);
        Program.Wait(1f);
        Hero.HPCurr = 1;
        Hit(4);
        Assert.Equal("你被背刺了", UIGameCanvas.Instance.PanelGameOver.TxtDeadBy.text);
    }

    [Fact]
    public void TapNextToALyingPatientSavesItInsteadOfFiringAndItLiesAgainNextFight()
    {
        // Next to a lying patient, the tap stands it up instead of firing; a restart lays it down
        // again.
        Do("wait 1", "click BtnTapContinue", "swipe up", "wait 0.4", "swipe left", "wait 0.3", "tap", "wait 0.5");
        Assert.Equal(Patient.EState.Standing, Object.FindObjectOfType<Patient>().State);
        Assert.Equal(Player.EState.Standing, Hero.State);
        Assert.DoesNotContain("play: Player.PlayerShoot", Program.Heard);
        Do("click BtnPause", "click BtnRestart");
        Assert.Equal(Patient.EState.LayDown, Object.FindObjectOfType<Patient>().State);
    }

    [Fact]
    public void AlcoholProtectsForItsDurationBlinkingInTheLastTwoSeconds()
    {
        QuietFight(1);
        Hero.StartAlcoholImmortal();
        // At 3.5 seconds the effect still holds and blinks; by 5.1 seconds (3.5 + 1.6) it has
        // ended.
        Program.Wait(3.5f);
        Assert.True(Hero.IsAlcoholImmortal());
        Assert.True(Hero.AlcoholSR.color.a < 1f);
        Program.Wait(1.6f);
        Assert.False(Hero.IsAlcoholImmortal());
    }

    [Fact]
    public void DoubleFireShootsTwoAndSaysBeiKengLeOnTheSecondShotAndBigShotIsHeavyOnce()
    {
        GameShop.SetPurchased(GameShop.EItemDefine.Shuanghuanglian, true);
        QuietFight(5);
        // With HP set to 10, a double-fire shot takes 2 (10 to 8); with the big shot, the next one
        // takes 3 (8 to 5), and the gun stays double-fire.
        Stage.EnemyRuntime.HPCurr = 10;
        Hero.Shoot();
        Program.Wait(1f);
        Assert.Equal(8, Stage.EnemyRuntime.HPCurr);
        Assert.False(UIGameCanvas.Instance.PanelGamePlay.TxtBeiKengLe.gameObject.activeSelf);

        Hero.StartBigShot();
        Hero.Shoot();
        Program.Wait(1f);
        Assert.Equal(5, Stage.EnemyRuntime.HPCurr);
        Assert.Same(Hero.ShuanghuanglianGun, Hero.UsingGun);
        Assert.True(UIGameCanvas.Instance.PanelGamePlay.TxtBeiKengLe.gameObject.activeSelf);
    }

    [Fact]
    public void FlashEffectFlashesTwice()
    {
        QuietFight(5);
        UIPanelGamePlay play = UIGameCanvas.Instance.PanelGamePlay;
        play.RunFlashEffect();
        Assert.Contains("play: FinalBossChangeBody", Program.Heard);
        string seen = "";
        // Samples at 0.15, 0.45, 0.75 and 1.05 seconds, expecting on, off, on, off.
        foreach (float step in new[] { 0.15f, 0.3f, 0.3f, 0.3f })
        {
            Program.Wait(step);
            seen += play.ImgFlash.gameObject.activeSelf ? "1" : "0";
        }
        Assert.Equal("1010", seen);
    }

    [Fact]
    public void PauseStopsTimeUntilResumedAndRestartsOrLeavesTheFight()
    {
        // Paused for five seconds, timeScale stays 0 and the hero keeps 4 HP.
        Do("wait 1", "click BtnTapContinue", "click BtnPause", "wait 5");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(4, Hero.HPCurr);
        Do("click BtnResume");
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(Program.Shown<Button>("BtnPause"));

        Hero.HPCurr = 1;
        // A restart from pause sets timeScale back to 1 and resets to level 1 with 4 HP, even
        // after HP was set to 1.
        Do("click BtnPause", "click BtnRestart");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, Stage.LevelNum);
        Assert.Equal(4, Hero.HPCurr);
        Do("wait 2.1");
        Assert.Equal(0f, UIGameCanvas.Instance.PanelGamePlay.LevelTip.color.a);

        Do("click BtnPause", "click BtnMenu");
        Assert.False(GamePlayCtrl.Instance.IsGamePlaying);
        Assert.NotNull(Program.Shown<Button>("BtnStartGame"));
        // Outside a fight, the pause panel does not show.
        UIGameCanvas.Instance.PanelGamePlay.OpenPausePanel();
        Assert.Null(Program.Shown<UIPanelPause>("UIPanelPause"));
    }
}
