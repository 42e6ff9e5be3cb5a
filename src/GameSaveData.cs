/*
 * Keeps session progress, app statistics, app settings and money in PlayerPrefs. Each of the three
 * data classes is stored as one JSON string under its own key, and money is stored as a plain int.
 * Every getter goes through Load, which returns fresh defaults when nothing is saved yet: all
 * items unowned, ContinueLevel 0, vibration on. Nothing is cached, so each getter returns a new
 * object. A change reaches storage only by a read, modify and write of the whole record through
 * the matching Save method, as SaveContinueLevel does.
 */
using UnityEngine;

/// <summary>
/// Saved progress, statistics, settings and money, kept in PlayerPrefs.
/// </summary>
public static class GameSaveData
{
    [System.Serializable]
    public class SessionData
    {
        public bool HasMask;
        public bool HasGoggle;
        public bool HasProtectiveSuit;
        public bool HasShuanghuanglian;
        public bool HasShoes;
        public bool HasUnlockAlcohol;
        public bool HasUnlockTestDrug;
        /// <summary>
        /// The level whose shop a continue opens; 0 is no progress.
        /// </summary>
        public int ContinueLevel;
        public int LatestFightLevel;
    }

    [System.Serializable]
    public class AppStatData
    {
        public int AppStartTimes;
        public int StoryAllPassTimes;
    }

    [System.Serializable]
    public class AppConfData
    {
        /// <summary>
        /// On by default, since Load builds a new AppConfData when no settings have been saved.
        /// </summary>
        public bool DeviceVibration = true;
    }

    static private string _sessionKey = "SessionData";
    static private string _appStatKey = "AppStatData";
    static private string _appConfKey = "AppConfData";
    static private string _moneyKey = "TotalMoney";

    /// <summary>
    /// The new() constraint lets a missing key yield a default-constructed record. A present key is
    /// parsed as T, so each key must only ever hold the JSON of one type.
    /// </summary>
    private static T Load<T>(string key) where T : new()
    {
        if (PlayerPrefs.HasKey(key))
        {
            return JsonUtility.FromJson<T>(PlayerPrefs.GetString(key));
        }
        return new T();
    }

    public static SessionData GetSavedSessionData()
    {
        return Load<SessionData>(_sessionKey);
    }

    public static void SaveSessionData(SessionData data)
    {
        PlayerPrefs.SetString(_sessionKey, JsonUtility.ToJson(data));
    }

    public static AppStatData GetSavedAppStatData()
    {
        return Load<AppStatData>(_appStatKey);
    }

    public static void SaveAppStatData(AppStatData data)
    {
        PlayerPrefs.SetString(_appStatKey, JsonUtility.ToJson(data));
    }

    public static AppConfData GetSavedAppConfData()
    {
        return Load<AppConfData>(_appConfKey);
    }

    public static void SaveAppConfData(AppConfData data)
    {
        PlayerPrefs.SetString(_appConfKey, JsonUtility.ToJson(data));
    }

    /// <summary>
    /// Loads the full session record first, so only ContinueLevel changes and the owned-item flags
    /// are kept.
    /// </summary>
    public static void SaveContinueLevel(int level)
    {
        SessionData sessionData = GetSavedSessionData();
        sessionData.ContinueLevel = level;
        SaveSessionData(sessionData);
    }

    public static int GetTotalMoney()
    {
        return PlayerPrefs.GetInt(_moneyKey, 0);
    }

    public static void AddMoney(int amount)
    {
        // Reads the current total and writes back the sum, with no bounds check. For example, a
        // total of 300 and AddMoney(-250) leave 50.
        PlayerPrefs.SetInt(_moneyKey, GetTotalMoney() + amount);
    }

    public static void CostMoney(int cost)
    {
        // Spending adds the negated cost, and the total may go below zero: with 100 saved,
        // CostMoney(150) stores -50. Callers that need enough money compare with GetTotalMoney
        // first.
        AddMoney(-cost);
    }
}
