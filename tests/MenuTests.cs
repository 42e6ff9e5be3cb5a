/*
 * Drives the title, menu, shop, settings, tutorial, alert and ad flows through the shared Play
 * base. Before each test that base reloads the scene with empty preferences, one frame in. It also
 * records played sounds and ads into Program.Heard. Tests mix typed commands sent through Do,
 * which fail if any command returns a non-null result, with direct calls on scene singletons. They
 * then assert on what Program.Shown finds and what was heard. Preferences carry over only through
 * a file given to Load, so the first test reuses one temporary file to make a second launch.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void NewPlayerTapsIntoFightOneSwipesAndStartsAgainAsReturningPlayer()
    {
        // A real file is needed because the base constructor loads with null preferences. Loading
        // this same path again later is what makes the second start count as a returning player.
        string prefs = Path.GetTempFileName();
        Load(prefs);
        // The tap-to-continue button only appears after the title fades in, so a one-second wait
        // comes before the click. For a first-time player the click goes straight into fight one
        // rather than the menu.
        Do("wait 1", "click BtnTapContinue");
        Assert.True(GamePlayCtrl.Instance.IsGamePlaying);
        Assert.Equal(1, Stage.LevelNum);
        Assert.Equal(4, Hero.HPMax);
        // The 0.3-second wait gives the swipe time to move the hero to the BottomRight stand
        // position before its name is checked.
        Do("swipe right", "wait 0.3");
        Assert.Equal("BottomRight", Hero.StandingPos.name);

        // Loading the same file again counts a second app start, so AppStartTimes reads 2. The
        // file is deleted only after this load has read it.
        Load(prefs);
        File.Delete(prefs);
        Assert.Equal(2, GameSaveData.GetSavedAppStatData().AppStartTimes);
    }

    [Fact]
    public void TitleCountsTheStartFadesInAndASecondOpeningIsTheMenu()
    {
        // The fresh load in the base constructor has already counted one start.
        Assert.Equal(1, GameSaveData.GetSavedAppStatData().AppStartTimes);
        Assert.Equal("ver 1.0.0", Program.Shown<Text>("TxtVersion").text);
        Assert.Contains("play: MainTheme (loop)", Program.Heard);
        // Before the fade-in completes the continue button is not shown. After one second the head
        // image is fully opaque and the button appears, while the menu's start button stays
        // hidden.
        Assert.Null(Program.Shown<Button>("BtnTapContinue"));
        Do("wait 1");
        Assert.Equal(1f, Program.Shown<Image>("ImgHead").color.a);
        Assert.NotNull(Program.Shown<Button>("BtnTapContinue"));
        Assert.Null(Program.Shown<Button>("BtnStartGame"));

        // Closing and reopening the main panel shows it as the menu, which is how a second opening
        // differs from the first title screen.
        UIPanelMain main = Object.FindObjectOfType<UIPanelMain>();
        main.ClosePanel();
        main.OpenPanel();
        Assert.NotNull(Program.Shown<Button>("BtnStartGame"));
    }

    /// <summary>
    /// Either a saved continue level or at least one full story pass sends a returning player to
    /// the menu instead of a fight. The start button text then depends on whether a continue level
    /// is saved.
    /// </summary>
    [Theory]
    [InlineData(0, 1, "开始游戏")]
    [InlineData(3, 0, "继续游戏")]
    public void ReturningPlayerTapsIntoTheMenu(int continueLevel, int allPassTimes, string startText)
    {
        // Progress is written before the tap, so it is already saved when BtnTapContinue is
        // clicked.
        GameSaveData.SaveContinueLevel(continueLevel);
        GameSaveData.AppStatData appStatData = GameSaveData.GetSavedAppStatData();
        appStatData.StoryAllPassTimes = allPassTimes;
        GameSaveData.SaveAppStatData(appStatData);
        Do("wait 1", "click BtnTapContinue");
        Assert.False(GamePlayCtrl.Instance.IsGamePlaying);
        Assert.Equal(startText, Object.FindObjectOfType<UIPanelMain>().TxtMenuStartGame.text);
    }

    [Fact]
    public void StartWithNoProgressIsAFreshSessionAndContinueOpensTheSavedShop()
    {
        // The goggle is bought before starting to check that a new session still has HasGoggle
        // false despite the purchase flag.
        GameShop.SetPurchased(GameShop.EItemDefine.Goggle, true);
        Object.FindObjectOfType<UIPanelMain>().StartOrContinueGame();
        Assert.False(GameSaveData.GetSavedSessionData().HasGoggle);
        Assert.Equal(1, Stage.LevelNum);

        // With continue level 4 saved, StartGame opens the shop aimed at level 4 instead of a
        // fight.
        GameSaveData.SaveContinueLevel(4);
        GamePlayCtrl.Instance.StartGame();
        Assert.True(UIGameCanvas.Instance.PanelShop.gameObject.activeSelf);
        Assert.Equal(4, UIGameCanvas.Instance.PanelShop.NextLevelToGo);
    }

    [Theory]
    [InlineData("BtnDonate", "UIPanelDonate")]
    [InlineData("BtnCredits", "UIPanelCredits")]
    public void MenuOpensItsPanelsAndTheirBackButtonReturns(string button, string panel)
    {
        // ShowAsMenu makes the start button visible, so the test can check that it disappears
        // while the sub-panel is open and comes back after BtnBack.
        Object.FindObjectOfType<UIPanelMain>().ShowAsMenu();
        Do("click " + button);
        Assert.True(UIGameCanvas.Instance.transform.Find(panel).gameObject.activeSelf);
        Assert.Null(Program.Shown<Button>("BtnStartGame"));
        Do("click BtnBack");
        Assert.NotNull(Program.Shown<Button>("BtnStartGame"));
    }

    [Fact]
    public void ShopSellsForMoneyAndMarksTheItemOwned()
    {
        // 250 covers the Mask at 100, leaving 150 after the purchase.
        GameSaveData.AddMoney(250);
        // Opening the shop for level 3 saves 3 as the continue level and switches the music to the
        // Shop loop. The short wait lets the panel build its seven tabs with the Mask selected.
        UIGameCanvas.Instance.PanelShop.OpenForNextLevel(3);
        Do("wait 0.1");
        Assert.Equal(3, GameSaveData.GetSavedSessionData().ContinueLevel);
        Assert.Contains("play: Shop (loop)", Program.Heard);
        Assert.Equal("250", Program.Shown<Text>("MoneyTotalVal").text);
        Assert.Equal(7, UIGameCanvas.Instance.PanelShop.GetComponentsInChildren<ShopItemTabButton>().Length);
        Assert.Equal("Mask", Program.Shown<Image>("Icon").sprite.name);
        Assert.Equal("口罩", Program.Shown<Text>("TxtTitle").text);
        Assert.Equal("100", Program.Shown<Text>("TxtPrice").text);

        // Buying deducts the price, plays the purchase sound and replaces the purchase button with
        // an Owned label.
        Do("click BtnPurchase");
        Assert.True(GameShop.GetItemInfo(GameShop.EItemDefine.Mask).HasOwned);
        Assert.Contains("play: Purchase", Program.Heard);
        Assert.Equal("150", Program.Shown<Text>("MoneyTotalVal").text);
        Assert.Null(Program.Shown<Button>("BtnPurchase"));
        Assert.NotNull(Program.Shown<Text>("Owned"));

        // With 150 left, the protective suit tab shows its purchase button but leaves it not
        // interactable.
        Do("click TabProtectiveSuit");
        Assert.Equal("防护服", Program.Shown<Text>("TxtTitle").text);
        Assert.False(Program.Shown<Button>("BtnPurchase").interactable);
    }

    [Fact]
    public void VibrationSettingIsSavedAndHitsDoNotVibrateWhileOff()
    {
        // Pausing the fight and choosing BtnMenu brings up the menu where the vibration toggle
        // lives, which starts switched on.
        Do("wait 1", "click BtnTapContinue", "click BtnPause", "click BtnMenu");
        Assert.True(Program.Shown<Toggle>("ToggleVibration").isOn);
        Do("click ToggleVibration");
        Assert.False(GameSaveData.GetSavedAppConfData().DeviceVibration);
        // After 4.5 seconds of the new fight HP has dropped to 3, so a hit landed, yet nothing
        // named vibrate was heard because the saved setting is off.
        Do("click BtnStartGame", "wait 4.5");
        Assert.Equal(3, Hero.HPCurr);
        Assert.DoesNotContain("vibrate", Program.Heard);
    }

    [Fact]
    public void TutorialOpensByNameAndCountsDownOnUnscaledTime()
    {
        UITutorialCtrl tutorial = Object.FindObjectOfType<UITutorialCtrl>();
        // An unknown tutorial name must not throw. The real tutorial is then opened.
        tutorial.OpenTutorail("NoSuchTutorial");
        tutorial.OpenTutorail("TutorialMove");
        // Freezing timeScale shows the countdown runs on unscaled time. After 1.5 seconds the bar
        // is 170 to 190 wide and OK is still hidden. After 3.1 seconds in all, the bar is gone and
        // OK closes the panel.
        Time.timeScale = 0f;
        Do("wait 1.5");
        Assert.InRange(((RectTransform)Program.Shown<Image>("Progress").transform).sizeDelta.x, 170f, 190f);
        Assert.Null(Program.Shown<Button>("BtnTutorialOK"));
        Do("wait 1.6");
        Assert.Null(Program.Shown<Image>("Progress"));
        Do("click BtnTutorialOK");
        Assert.Null(Program.Shown<UITutorialPanel>("TutorialMove"));
    }

    [Fact]
    public void AlertHidesItselfAfterItsStayAlsoWhilePaused()
    {
        // The alert stays one second. With time frozen it still shows at 0.5 seconds and is gone
        // by 1.1, so its timer ignores timeScale.
        UIGameCanvas.Instance.Alert.ShowAlertInfo("注意", 1f);
        Time.timeScale = 0f;
        Do("wait 0.5");
        Assert.Equal("注意", Program.Shown<Text>("AlertInfo").text);
        Do("wait 0.6");
        Assert.Null(Program.Shown<Text>("AlertInfo"));
    }

    [Fact]
    public void RewardVideoNeedsAReadyAdUnlessNoAdsWasBought()
    {
        int finished = 0;
        ADUtil.AdsDispResultRun run = new ADUtil.AdsDispResultRun();
        run.OnFinish = () => finished++;
        // Right after loading no ad is ready, so the call returns false and shows an alert without
        // running OnFinish.
        Assert.False(ADUtil.Instance.ShowAwardVideo(run));
        Assert.Equal("广告尚未准备好，请稍后再试", Program.Shown<Text>("AlertInfo").text);

        // After a second an ad is ready. Showing it runs OnFinish once and records a rewarded
        // video.
        Do("wait 1");
        Assert.True(ADUtil.Instance.ShowAwardVideo(run));
        Assert.Equal(1, finished);
        Assert.Contains("ad: rewardedVideo", Program.Heard);

        Program.Heard.Clear();
        // Once no-ads is bought the call still succeeds and runs OnFinish again, but nothing is
        // heard, so no ad is shown.
        ADUtil.SaveNoAdsPurchased();
        Assert.True(ADUtil.Instance.ShowAwardVideo(run));
        Assert.Equal(2, finished);
        Assert.Empty(Program.Heard);
    }
}
