/// <summary>
/// The items sold between fights; what is owned is read from and written to the saved session.
/// </summary>
public static class GameShop
{
    /// <summary>
    /// The values double as indexes into _titles, _descs and _prices. All three arrays must keep
    /// this order, with one entry per value.
    /// </summary>
    public enum EItemDefine
    {
        Mask = 0,
        Goggle = 1,
        ProtectiveSuit = 2,
        Shuanghuanglian = 3,
        Shoes = 4,
        Alcohol = 5,
        TestDrug = 6
    }

    public class ShopItemInfo
    {
        public string IconPath;
        public string Title;
        public string Desc;
        public int Price;
        public bool HasOwned;
    }

    static private string[] _titles = { "口罩", "护目镜", "防护服", "双黄连", "防滑鞋", "酒精", "试验药" };
    static private string[] _descs =
    {
        "戴上口罩，生命上限 +1",
        "护住双眼，生命上限 +1",
        "全身防护，生命上限 +1",
        "据说下一场战斗能双发射击，只能用一次",
        "挡下一颗落在脚下的子弹，只在一场战斗中有效",
        "解锁酒精：一段时间内不受伤害",
        "解锁试验药：下一发变为重击"
    };
    /// <summary>
    /// Prices by the same index; for example, ProtectiveSuit (2) costs 200.
    /// </summary>
    static private int[] _prices = { 100, 150, 200, 100, 150, 200, 250 };

    public static ShopItemInfo GetItemInfo(EItemDefine item)
    {
        // Read fresh from the save on each call, so HasOwned reflects the latest SetPurchased.
        GameSaveData.SessionData sessionData = GameSaveData.GetSavedSessionData();
        ShopItemInfo info = new ShopItemInfo();
        // The path is built from the enum name, for example Items/Goggle, so each icon resource
        // must be named exactly like its value.
        info.IconPath = "Items/" + item;
        info.Title = _titles[(int)item];
        info.Desc = _descs[(int)item];
        info.Price = _prices[(int)item];
        // Each item maps to its own session flag; Alcohol and TestDrug map to the unlock flags.
        switch (item)
        {
            case EItemDefine.Mask: info.HasOwned = sessionData.HasMask; break;
            case EItemDefine.Goggle: info.HasOwned = sessionData.HasGoggle; break;
            case EItemDefine.ProtectiveSuit: info.HasOwned = sessionData.HasProtectiveSuit; break;
            case EItemDefine.Shuanghuanglian: info.HasOwned = sessionData.HasShuanghuanglian; break;
            case EItemDefine.Shoes: info.HasOwned = sessionData.HasShoes; break;
            case EItemDefine.Alcohol: info.HasOwned = sessionData.HasUnlockAlcohol; break;
            case EItemDefine.TestDrug: info.HasOwned = sessionData.HasUnlockTestDrug; break;
        }
        return info;
    }

    public static void SetPurchased(EItemDefine item, bool owned)
    {
        // Loads, changes one flag and saves the whole session record, so ContinueLevel and the
        // other flags are kept. Money is not touched here, so a purchase also needs
        // GameSaveData.CostMoney.
        GameSaveData.SessionData sessionData = GameSaveData.GetSavedSessionData();
        switch (item)
        {
            case EItemDefine.Mask: sessionData.HasMask = owned; break;
            case EItemDefine.Goggle: sessionData.HasGoggle = owned; break;
            case EItemDefine.ProtectiveSuit: sessionData.HasProtectiveSuit = owned; break;
            case EItemDefine.Shuanghuanglian: sessionData.HasShuanghuanglian = owned; break;
            case EItemDefine.Shoes: sessionData.HasShoes = owned; break;
            case EItemDefine.Alcohol: sessionData.HasUnlockAlcohol = owned; break;
            case EItemDefine.TestDrug: sessionData.HasUnlockTestDrug = owned; break;
        }
        GameSaveData.SaveSessionData(sessionData);
    }
}
