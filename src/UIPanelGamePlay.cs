/*
 * Drives the in-fight HUD: money, player and enemy health, the level banner, owned-item icons, a
 * screen flash, and a label that follows the player. Every refresh reads live state through
 * GamePlayCtrl.Instance.FTStage, so the stage and its player and enemy runtimes must exist before
 * these calls. RefreshInit sets up everything at once. The level banner is a chain of ShowLevel,
 * ShowLevelStart and HideLevelTip, linked by Invoke calls one second apart.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIPanelGamePlay : UIPanel
{
    public Text TxtMoney;
    public Text TxtPlayTimeSec;
    public UIHPHeartBar PlayerHPBar;
    public Slider EnemyHPSlider;
    public Text LevelTip;
    public Image ImgFlash;
    public Image ItemTmplt;
    public GridLayoutGroup GLGLine1;
    public GridLayoutGroup GLGLine2;
    public Text TxtBeiKengLe;


    /// <summary>
    /// Holds the looping fade that ShowLevelStart starts, so HideLevelTip can stop it.
    /// </summary>
    Tweener levelTxtTweener;


    protected override void OnEnable()
    {
        base.OnEnable();
        // Each opening of the panel starts with the flash image hidden.
        HideFlashImg();
    }

    protected void Update()
    {
        if( TxtBeiKengLe.gameObject.activeInHierarchy )
        {
            // While the label is shown, it is moved 2 units above the player every frame, so
            // PlayerRuntime must be set whenever the label is active.
            TxtBeiKengLe.transform.position = GamePlayCtrl.Instance.FTStage.PlayerRuntime.transform.position + new Vector3(0f, 2f, 0f);
        }
    }

    public void RefreshMoneyAmt()
    {
        TxtMoney.text = "" + GameSaveData.GetTotalMoney();
    }

    public void InitPlayerHP()
    {
        PlayerHPBar.Init( GamePlayCtrl.Instance.FTStage.PlayerRuntime.HPMax, GamePlayCtrl.Instance.FTStage.PlayerRuntime.HPCurr );
    }

    public void RefreshPlayerHPBar()
    {
        PlayerHPBar.SetHPCurrent( GamePlayCtrl.Instance.FTStage.PlayerRuntime.HPCurr );
    }

    public void RefreshEnemyHPBar()
    {
        // The float cast avoids integer division. For example, 30 of 120 HP sets the slider to
        // 0.25.
        EnemyHPSlider.value = (float)GamePlayCtrl.Instance.FTStage.EnemyRuntime.HPCurr / GamePlayCtrl.Instance.FTStage.EnemyRuntime.HPMax;
    }

    public void ShowLevel()
    {
        // Levels 1 to 5 get fixed titles. Any other number falls back to a generic label followed
        // by the number.
        if( GamePlayCtrl.Instance.FTStage.LevelNum == 1 )
        {
            LevelTip.text = "[比鲁斯阿狂]";
        }
        else if( GamePlayCtrl.Instance.FTStage.LevelNum == 2 )
        {
            LevelTip.text = "[比鲁斯Mr B]";
        }
        else if (GamePlayCtrl.Instance.FTStage.LevelNum == 3)
        {
            LevelTip.text = "[比鲁-M-斯]";
        }
        else if (GamePlayCtrl.Instance.FTStage.LevelNum == 4)
        {
            LevelTip.text = "[比鲁斯波波拉]";
        }
        else if (GamePlayCtrl.Instance.FTStage.LevelNum == 5)
        {
            LevelTip.text = "[超级比鲁斯 魔球]";
        }
        else
        {
            LevelTip.text = "关卡 " + GamePlayCtrl.Instance.FTStage.LevelNum; 
        }
        // Restores full opacity, because HideLevelTip leaves the text at alpha 0.
        LevelTip.color = new Color(LevelTip.color.r, LevelTip.color.g, LevelTip.color.b, 1f);

        // One second later the banner starts blinking, and one second after that it is hidden.
        Invoke("ShowLevelStart", 1f);
    }

    public void ShowLevelStart()
    {
        // Fades to 0.1 alpha and back, 0.1 seconds each way, until the tween is killed.
        levelTxtTweener = LevelTip.DOFade(0.1f, 0.1f).SetLoops(-1, LoopType.Yoyo);

        Invoke("HideLevelTip", 1f);
    }

    public void HideLevelTip()
    {
        // The null check covers HideLevelTip running before any blink has been started.
        if (levelTxtTweener != null)
        {
            levelTxtTweener.Kill();
        }
        // Killing the tween leaves the alpha wherever the blink stopped, so it is forced to 0
        // here.
        LevelTip.color = new Color(LevelTip.color.r, LevelTip.color.g, LevelTip.color.b, 0f);
    }

    public void RefreshItems()
    {
        //在最初情况下除了面具外会刷新不出来其他的道具。
        ItemTmplt.gameObject.SetActive(false);

		// Clears the icons from the previous refresh in both rows. Destroy takes effect at the end
		// of the frame, so childCount and the indices stay valid while the loop runs.
		for (int i = 0; i < GLGLine1.transform.childCount; i++)
        {
            GameObject.Destroy(GLGLine1.transform.GetChild(i).gameObject);
        }
		for (int i = 0; i < GLGLine2.transform.childCount; i++)
		{
			GameObject.Destroy(GLGLine2.transform.GetChild(i).gameObject);
		}


        List<string> itemPathsToDisplay = new List<string>();
        // Levels 2 and below always show only the mask. Later levels show each item the saved
        // session records as held, in a fixed order.
        if( GamePlayCtrl.Instance.FTStage.LevelNum <= 2 )
        {
            itemPathsToDisplay.Add( GameShop.GetItemInfo(GameShop.EItemDefine.Mask).IconPath );
        }
        else
        {
            GameSaveData.SessionData sessionData = GameSaveData.GetSavedSessionData();
            if( sessionData.HasMask )
            {
                itemPathsToDisplay.Add( GameShop.GetItemInfo(GameShop.EItemDefine.Mask).IconPath );
            }
            if( sessionData.HasGoggle )
            {
                itemPathsToDisplay.Add( GameShop.GetItemInfo(GameShop.EItemDefine.Goggle).IconPath );
            }
            if( sessionData.HasProtectiveSuit )
            {
                itemPathsToDisplay.Add( GameShop.GetItemInfo(GameShop.EItemDefine.ProtectiveSuit).IconPath );
            }
            if( sessionData.HasShuanghuanglian )
            {
                itemPathsToDisplay.Add( GameShop.GetItemInfo(GameShop.EItemDefine.Shuanghuanglian).IconPath );
            }
            if( sessionData.HasShoes )
            {
                itemPathsToDisplay.Add( GameShop.GetItemInfo(GameShop.EItemDefine.Shoes).IconPath );
            }
            if( sessionData.HasUnlockAlcohol )
            {
                itemPathsToDisplay.Add( GameShop.GetItemInfo(GameShop.EItemDefine.Alcohol).IconPath );
            }
            if( sessionData.HasUnlockTestDrug )
            {
                itemPathsToDisplay.Add( GameShop.GetItemInfo(GameShop.EItemDefine.TestDrug).IconPath );
            }
        }

        // The first row holds at most three icons and the rest go on the second row. For example,
        // five items put three on row one and two on row two.
        if( itemPathsToDisplay.Count <= 3 )
        {
            for(int i = 0; i < itemPathsToDisplay.Count; i ++)
            {
                GameObject newItemGO = GameObject.Instantiate(ItemTmplt.gameObject, GLGLine1.transform);
                newItemGO.SetActive(true);
                newItemGO.GetComponent<Image>().sprite = Resources.Load<Sprite>( itemPathsToDisplay[i] );
            }
        }
        else
        {
            for(int i = 0; i < 3; i ++)
            {
                GameObject newItemGO = GameObject.Instantiate(ItemTmplt.gameObject, GLGLine1.transform);
                newItemGO.SetActive(true);
                newItemGO.GetComponent<Image>().sprite = Resources.Load<Sprite>( itemPathsToDisplay[i] );
            }
            for(int i = 3; i < itemPathsToDisplay.Count; i ++)
            {
                GameObject newItemGO = GameObject.Instantiate(ItemTmplt.gameObject, GLGLine2.transform);
                newItemGO.SetActive(true);
                newItemGO.GetComponent<Image>().sprite = Resources.Load<Sprite>( itemPathsToDisplay[i] );
            }
        }
    }

    /// <summary>
    /// Both PlayerRuntime and EnemyRuntime must already exist, because the health refreshes read
    /// them directly. This method also hides the follow label.
    /// </summary>
    public void RefreshInit()
    {
        RefreshMoneyAmt();
        InitPlayerHP();
        RefreshEnemyHPBar();
        RefreshItems();

        TxtBeiKengLe.gameObject.SetActive(false);
    }

    public void ShowFlashImg()
    {
        ImgFlash.gameObject.SetActive(true);
    }

    public void HideFlashImg()
    {
        ImgFlash.gameObject.SetActive(false);
    }

    public void RunFlashEffect()
    {
        // Plays the sound, then flashes twice: on at 0, off at 0.3, on at 0.6 and off at 0.9
        // seconds. These delays are Invoke calls, which run on scaled time.
        GameSoundFXPlayer.PlaySoundFX(GamePlayCtrl.Instance.SoundFXLib, "FinalBossChangeBody", true);
        
        ShowFlashImg();
        Invoke("HideFlashImg", 0.3f);
        
        Invoke("ShowFlashImg", 0.6f);
        Invoke("HideFlashImg", 0.9f);
    }

    public void OpenPausePanel()
    {
        // The pause panel opens only when a player exists with input control enabled and an enemy
        // is present. Otherwise the request is ignored.
        if( GamePlayCtrl.Instance.FTStage.PlayerRuntime != null && GamePlayCtrl.Instance.FTStage.PlayerRuntime.GetComponent<PlayerInputCtrl>().ControlAble )
        {
            if( GamePlayCtrl.Instance.FTStage.EnemyRuntime != null )
            {
                UIGameCanvas.Instance.OpenPanelByGOName("UIPanelPause");
            }
        }
    }

}
