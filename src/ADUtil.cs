using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

// manage all ADS platform
public class ADUtil : MonoSingleton<ADUtil>
{
    public class AdsDispResultRun
    {
        public UnityAction OnStart;
        public UnityAction OnFinish;
        public UnityAction OnError;
    }

    private List<IAdsSdkWrap> _adsList = new List<IAdsSdkWrap>();
    private int _preferIdx = 0;
    static private string _noadSaveKey = "IHateAds";

    // !!! attention
    // https://forum.unity.com/threads/disable-ad-removal-purchase-button-when-ad-has-been-removed.743769/
    // !!!
    // => can only control RePurchase Ad Remove, cannot remove from Google permanently, THUS:
    // => WE HAVE TO USE THIS STUPID HELPER, THE STUPID DEVS OF UNITY PURCHASE HAS TROLLED US
    #region NoAds purchase helper, for platforms which not support a good device-lock, can be bypassed by playing tools

    public static bool IsNoAdsPurchased()
    {
        return PlayerPrefs.GetInt(_noadSaveKey, 0) > 0;
    }

    public static void SaveNoAdsPurchased()
    {
        PlayerPrefs.SetInt(_noadSaveKey, 1);
    }

    #endregion

    public static bool IsUsingAD()
    {
        if (GameAppCtrl.IsMobile)
        {
            return true;
        }

        return false;
    }

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

        if (IsUsingAD() == false)
        {
            return;
        }

#if UNITY_ANDROID || UNITY_IOS
        _adsList.Add(gameObject.AddComponent<UnityADWrap>());
#endif

        // after add, init
        for (int i = 0; i < _adsList.Count; i++)
        {
            _adsList[i].InitAD();
        }

        _lastAwardVideoPlayTime = -1f;
    }

    public bool IsAwardVideoReady()
    {
        for (int i = 0; i < _adsList.Count; i++)
        {
            if (_adsList[i].IsRewardVideoReady())
            {
                return true;
            }
        }

        return false;
    }

    private float _lastAwardVideoPlayTime = -1f;
    // read this, can control a unskipable via unpause one delay pause
    public void OnAwardVideoStart()
    {
        _lastAwardVideoPlayTime = Time.unscaledTime;
    }

    public bool ShowAwardVideo(AdsDispResultRun adrr)
    {
        if (IsUsingAD() == false)
        {
            return false;
        }

        if (IsNoAdsPurchased())
        {
            if (adrr.OnFinish != null)
            {
                adrr.OnFinish();
            }
            return true;
        }

        if (IsAwardVideoReady() == false)
        {
            UIGameCanvas.Instance.Alert.ShowAlertInfo("广告尚未准备好，请稍后再试", 2.2f);
            return false;
        }

        // read this, can control a unskipable via unpause one delay pause
        if (adrr.OnStart == null)
        {
            adrr.OnStart = OnAwardVideoStart;
        }

        if (_adsList[_preferIdx].ShowRewardVideoAd(adrr))
        {
            _preferIdx ++;
            if (_preferIdx >= _adsList.Count)
            {
                _preferIdx = 0;
            }
            return true;
        }
        return false;
    }
}
