using UnityEngine;

/// <summary>
/// Starts a new or saved game, starts and ends each fight, and leads on after a win.
/// </summary>
public class GamePlayCtrl : MonoSingleton<GamePlayCtrl>
{
    public SoundFXLib SoundFXLib;
    public ParticleFXLib ParticleFXLib;
    public FightStage FTStage;
    public bool IsGamePlaying;
    public int LastLevelPlay;
    public int LastLevel = 5;
    /// <summary>
    /// Money paid for a win, times the level.
    /// </summary>
    public int RewardPerLevel = 100;

    public void StartGame()
    {
        GameSaveData.SessionData sessionData = GameSaveData.GetSavedSessionData();
        if (sessionData.ContinueLevel == 0)
        {
            // a new game: a fresh session
            GameSaveData.SaveSessionData(new GameSaveData.SessionData());
            StartFight(1);
        }
        else
        {
            UIGameCanvas.Instance.PanelShop.OpenForNextLevel(sessionData.ContinueLevel);
        }
    }

    /// <summary>
    /// Also a restart: the last fight's objects go first.
    /// </summary>
    public void StartFight(int level)
    {
        this.FTStage.ClearFight();
        // set before the player is made: Player.Awake reads it
        this.LastLevelPlay = level;
        GameSaveData.SessionData sessionData = GameSaveData.GetSavedSessionData();
        if (sessionData.LatestFightLevel < level)
        {
            sessionData.LatestFightLevel = level;
            GameSaveData.SaveSessionData(sessionData);
        }
        this.FTStage.MakeFighters(level);

        UIGameCanvas.Instance.OpenPanelByGOName("UIPanelGamePlay");
        // a restart drops the last fight's level name, still pending or blinking
        UIGameCanvas.Instance.PanelGamePlay.CancelInvoke();
        UIGameCanvas.Instance.PanelGamePlay.HideLevelTip();
        UIGameCanvas.Instance.PanelGamePlay.RefreshInit();
        UIGameCanvas.Instance.PanelGamePlay.ShowLevel();
        this.IsGamePlaying = true;
    }

    /// <summary>
    /// The fighters stay until the next StartFight.
    /// </summary>
    public void EndFight()
    {
        this.IsGamePlaying = false;
        this.FTStage.StopInputCtrl();

        // the shoes serve one fight
        GameSaveData.SessionData sessionData = GameSaveData.GetSavedSessionData();
        sessionData.HasShoes = false;
        GameSaveData.SaveSessionData(sessionData);
    }

    public void WinFight()
    {
        EndFight();
        GameSaveData.AddMoney(this.RewardPerLevel * this.LastLevelPlay);

        if (this.LastLevelPlay == 1)
        {
            StartFight(2);
        }
        else if (this.LastLevelPlay < this.LastLevel)
        {
            UIGameCanvas.Instance.PanelShop.OpenForNextLevel(this.LastLevelPlay + 1);
        }
        else
        {
            // all passed
            GameSaveData.AppStatData appStatData = GameSaveData.GetSavedAppStatData();
            appStatData.StoryAllPassTimes += 1;
            GameSaveData.SaveAppStatData(appStatData);
            GameSaveData.SaveContinueLevel(0);
            UIGameCanvas.Instance.OpenPanelByGOName("UIPanelMain");
        }
    }
}
