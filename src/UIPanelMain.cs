/*
 * Runs the main menu panel. The first opening plays an animated title screen, and every later
 * opening goes straight to the menu. Awake adds one to the app-launch count in the saved stats.
 * Tapping the title either starts a game at once or shows the menu, depending on saved progress.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIPanelMain : UIPanel
{

    public GameObject BigTitleGO;
    public GameObject MenuGO;
    public Image ImgHead;
    public Image ImgTitle;
    public Button BtnTapContinue;
    public Text TxtMenuStartGame;
    public Text TxtVersion;


    protected bool shouldDirectlyStart;
    /// <summary>
    /// Counts OnEnable calls for this component's lifetime. It is not saved, so only the first
    /// opening in each run shows the big title.
    /// </summary>
    protected int openCnt;


    private void Awake()
    {
        GameSaveData.AppStatData appStatData = GameSaveData.GetSavedAppStatData();
        appStatData.AppStartTimes += 1;
        GameSaveData.SaveAppStatData(appStatData);

        TxtVersion.text = "ver " + Application.version;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        GamePlayCtrl.Instance.IsGamePlaying = false;

        // The count is raised before the check, so the first opening sees 1 and shows the title.
        openCnt ++;

        BGMMgr.Instance.PlayBGM("MainTheme");

        if( openCnt > 1 )
        {
            ShowAsMenu();
        }
        else
        {
            ShowAsBigTitle();
        }
    }

    protected void Update()
    {
    }

    public void ShowAsBigTitle()
    {
        BigTitleGO.SetActive(true);
        MenuGO.SetActive(false);

        BtnTapContinue.gameObject.SetActive(false);

        ImgTitle.gameObject.SetActive(false);

        // The head starts transparent and fades in over 0.5 seconds after a 0.1-second delay. Only
        // then do the title blink and the continue button appear.
        ImgHead.color = new Color(1f, 1f, 1f, 0f);
        ImgHead.DOFade(1f, 0.5f)
            .SetDelay(0.1f)
            .SetEase(Ease.OutQuad)
            .OnComplete(
                    delegate()
                    {
                        ImgTitle.gameObject.SetActive(true);
                        // Four yoyo loops of 0.1 seconds fade the title out and in twice, ending
                        // fully visible.
                        ImgTitle.DOFade(0f, 0.1f).SetLoops(4, LoopType.Yoyo);

                        BtnTapContinue.gameObject.SetActive(true);
                    }
                )
            ;
    }

    public void ShowAsMenu()
    {
        BigTitleGO.SetActive(false);
        MenuGO.SetActive(true);

        ImgHead.color = Color.white;
        ImgTitle.color = Color.white;

        BtnTapContinue.gameObject.SetActive(true);

        TxtMenuStartGame.text = "继续游戏";
        // A saved ContinueLevel of 0 means no run is in progress, so the label switches from the
        // continue text to the start text.
        if( GameSaveData.GetSavedSessionData().ContinueLevel == 0 )
        {
            TxtMenuStartGame.text = "开始游戏";
        }
    }


    public void TapOnBigTitle()
    {
        GameSaveData.SessionData sessionData = GameSaveData.GetSavedSessionData();
        GameSaveData.AppStatData appStatData = GameSaveData.GetSavedAppStatData();

        GameSoundFXPlayer.PlaySoundFX(GamePlayCtrl.Instance.SoundFXLib, "UI.StartGame", true);

        // Only a first-time player skips the menu and starts at once: no level to continue and the
        // story never fully passed.
        if( sessionData.ContinueLevel == 0 && appStatData.StoryAllPassTimes == 0 )
        {
            StartOrContinueGame();
        }
        else
        {
            ShowAsMenu();
        }
    }

    public void StartOrContinueGame()
    {
        ClosePanel();
        GamePlayCtrl.Instance.StartGame();

    }

    public void OpenDonatePanel()
    {
        ClosePanel();
        UIGameCanvas.Instance.OpenPanelByGOName("UIPanelDonate");
    }

    public void OpenCredits()
    {
        ClosePanel();
        UIGameCanvas.Instance.CreditControl.ShowInMenuPanel();
    }

}
