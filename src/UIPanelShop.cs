/*
 * Runs the shop shown between levels. Each ShopItemTabButton is one tab in a UITabGroup: it shows
 * an item's icon and price and fills the shared detail area when selected. Its purchase button is
 * enabled only if the item is not owned and the saved money covers the price. UIPanelShop records
 * which level comes next, chooses the music, and shows the money total. On leaving, it either
 * plays a story scene before a level's first fight or starts the saved continue level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShopItemTabButton : UITabButton
{
    public GameShop.EItemDefine ItemName;
    public Image TabImgIcon;
    public Text TabTxtPrice;
    public Image OnSelectBorder;
    public GameObject GOInfoDispArea;
    public Image ImgIcon;
    public Text TxtTitle;
    public Text TxtDesc;
    public Text TxtPrice;
    public GameObject DispAlreadyHad;
    public Button BtnPurchase;
    public GameObject GOCanPurchase;
    public GameObject GOCanNotPurchase;
    public GameObject GOAlreadyHas;

    public void Start()
    {
        GameShop.ShopItemInfo info = GameShop.GetItemInfo(ItemName);
        // The icon is loaded once, but price and owned state are refreshed again on every enable
        // and selection.
        TabImgIcon.sprite = Resources.Load<Sprite>(info.IconPath);

        RefreshTab();
    }

    public void OnEnable()
    {
        RefreshTab();
    }

    public override void DispSelected()
    {
        OnSelectBorder.gameObject.SetActive(true);
        GOInfoDispArea.SetActive(true);

        GameShop.ShopItemInfo info = GameShop.GetItemInfo(ItemName);
        ImgIcon.sprite = Resources.Load<Sprite>(info.IconPath);
        TxtTitle.text = info.Title;
        TxtDesc.text = info.Desc;
        // Refreshes the purchase button and then the tab, so both match the current money and
        // ownership.
        TxtPrice.text = info.Price + "";
        
        RefreshPurchaseBtn();
        RefreshTab();
    }

    public override void DispUnselected()
    {
        OnSelectBorder.gameObject.SetActive(false);
        GOInfoDispArea.SetActive(false);
    }

    public override void DealSelect()
	{
	}

    public override void DealUnSelect()
	{
	}

    public void RefreshPurchaseBtn()
    {
        GameShop.ShopItemInfo info = GameShop.GetItemInfo(ItemName);
        if( info.HasOwned )
        {
            BtnPurchase.gameObject.SetActive(false);
            GOAlreadyHas.SetActive(true);
            // Owned items hide the button and return early, so the affordability branch never runs
            // for them.
            return;
        }
        BtnPurchase.gameObject.SetActive(true);
        GOAlreadyHas.SetActive(false);
        if( GameSaveData.GetTotalMoney() >= info.Price )
        {
            BtnPurchase.interactable = true;
            GOCanPurchase.SetActive(true);
            GOCanNotPurchase.SetActive(false);
            // Replacing the click event drops listeners added by earlier refreshes, so each
            // refresh binds BuyMe once.
            BtnPurchase.onClick = new Button.ButtonClickedEvent();
            BtnPurchase.onClick.AddListener( BuyMe );
        }
        else
        {
            BtnPurchase.interactable = false;
            GOCanPurchase.SetActive(false);
            GOCanNotPurchase.SetActive(true);
        }
    }

    public void RefreshTab()
    {
        GameShop.ShopItemInfo info = GameShop.GetItemInfo(ItemName);
        if( info.HasOwned )
        {
            DispAlreadyHad.SetActive(true);
            TabTxtPrice.gameObject.SetActive(false);
        }
        else
        {
            TabTxtPrice.gameObject.SetActive(true);
            TabTxtPrice.text = info.Price + "";
            DispAlreadyHad.SetActive(false);
        }
    }

    public void BuyMe()
    {
        GameShop.ShopItemInfo info = GameShop.GetItemInfo(ItemName);
        // Checks price and ownership again, because money may have changed since the button was
        // enabled.
        if( GameSaveData.GetTotalMoney() >= info.Price && !info.HasOwned )
        {
            GameSaveData.CostMoney( info.Price );
            GameShop.SetPurchased(this.ItemName, true);
            GameSoundFXPlayer.PlaySoundFX(GamePlayCtrl.Instance.SoundFXLib, "Purchase", true);
            RefreshTab();
            RefreshPurchaseBtn();
            // Only this tab is refreshed here, and the shop's money total is updated through the
            // canvas singleton.
            UIGameCanvas.Instance.PanelShop.RefreshMoneyTotal();
        }
    }

}

public class UIPanelShop : UIPanel
{

    public GameObject ShopSpriteGO;
    public GameObject ShopTrumpGO;
    public Text MoneyTotalVal;

    /// <summary>
    /// Defaults to 3, and OpenForNextLevel overwrites it before opening the panel.
    /// </summary>
    public int NextLevelToGo = 3;

    protected override void OnEnable()
    {
        base.OnEnable();

        // Level 5 gets its own track, and every other value uses the shop theme.
        if( NextLevelToGo == 5 )
        {
            BGMMgr.Instance.PlayBGM("DoNotRun");
        }
        else
        {
            BGMMgr.Instance.PlayBGM("Shop");
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        ShopSpriteGO.SetActive(false);
    }

    public void OpenForNextLevel(int nextLevel)
    {
        // Set before the panel opens, so if OnEnable fires during OpenPanelByGOName it sees the
        // new level when choosing the music.
        NextLevelToGo = nextLevel;

        UIGameCanvas.Instance.OpenPanelByGOName("UIPanelShop");

        ShopSpriteGO.SetActive(true);
        ShopTrumpGO.SetActive(false);

        RefreshMoneyTotal();

        // Saving the continue level here lets a later session resume at the next level.
        GameSaveData.SaveContinueLevel(nextLevel);
    }

    public void LeaveAndFight()
    {
        // Levels 3, 4 and 5 map to story scene indices 3, 5 and 7. If the saved LatestFightLevel
        // is below the target, the story plays first; otherwise the fight at the saved
        // ContinueLevel starts. Any other value does nothing.
        if( NextLevelToGo == 3 )
        {
            GameSaveData.SessionData sessionData = GameSaveData.GetSavedSessionData();
            if( sessionData.LatestFightLevel < 3 )
            {
                StoryDirector.Instance.ChangeSceneByIdx(3);
                StoryDirector.Instance.PlayNextStep();
            }
            else
            {
                GamePlayCtrl.Instance.StartFight(sessionData.ContinueLevel);
            }
        }
        if( NextLevelToGo == 4 )
        {
            GameSaveData.SessionData sessionData = GameSaveData.GetSavedSessionData();
            if( sessionData.LatestFightLevel < 4 )
            {
                StoryDirector.Instance.ChangeSceneByIdx(5);
                StoryDirector.Instance.PlayNextStep();
            }
            else
            {
                GamePlayCtrl.Instance.StartFight(sessionData.ContinueLevel);
            }
        }
        if( NextLevelToGo == 5 )
        {
            GameSaveData.SessionData sessionData = GameSaveData.GetSavedSessionData();
            if( sessionData.LatestFightLevel < 5 )
            {
                StoryDirector.Instance.ChangeSceneByIdx(7);
                StoryDirector.Instance.PlayNextStep();
            }
            else
            {
                GamePlayCtrl.Instance.StartFight(sessionData.ContinueLevel);
            }
        }
    }

    public void RefreshMoneyTotal()
    {
        int moneyTotal = GameSaveData.GetTotalMoney();

        MoneyTotalVal.text = "" + moneyTotal;
    }


}
