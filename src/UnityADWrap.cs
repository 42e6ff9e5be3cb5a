using UnityEngine;

#if UNITY_ANDROID || UNITY_IOS
using UnityEngine.Advertisements;

public class UnityADWrap : MonoBehaviour, IAdsSdkWrap, IUnityAdsListener
{
    public const string gameID = "YOUR_UNITY_ADS_GAME_ID";
    static private bool _testMode = false;

    protected ADUtil.AdsDispResultRun nextRewardRunResult = null;
    private string _basicVideoPlacementId = "video";
    private string _rewardVideoPlacementId = "rewardedVideo";
    private string _bannerADPlacementId = "banner";

    public void InitAD()
    {
        Advertisement.AddListener(this);
        Advertisement.Initialize(gameID, _testMode);
    }

    public bool ShowBannerAd()
    {
        // currently, not working for DO-NOT-SHOW-CHILD-DRIVEN
        return true;
    }

    public void HideBannerAd()
    {
        // currently, not working for DO-NOT-SHOW-CHILD-DRIVEN
    }

    public bool ShowVideoAd()
    {
        return true;
    }

    public bool IsRewardVideoReady()
    {
        return Advertisement.IsReady(_rewardVideoPlacementId);
    }

    public bool ShowRewardVideoAd(ADUtil.AdsDispResultRun rr)
    {
        if (IsRewardVideoReady() == false)
        {
            return false;
        }

        nextRewardRunResult = rr;
        if (nextRewardRunResult != null && nextRewardRunResult.OnStart != null)
        {
            nextRewardRunResult.OnStart();
        }

        Advertisement.Show(_rewardVideoPlacementId);
        return true;
    }

    // Implement IUnityAdsListener interface methods:
    public void OnUnityAdsDidFinish(string placementId, ShowResult showResult)
    {
        // Define conditional logic for each ad completion status:
        if (showResult == ShowResult.Finished)
        {
            // reward
            if (placementId == _rewardVideoPlacementId)
            {
                if (nextRewardRunResult != null && nextRewardRunResult.OnFinish != null)
                {
                    nextRewardRunResult.OnFinish();
                }
            }
        }
        else if (showResult == ShowResult.Skipped)
        {
            // Do not reward the user for skipping the ad.
        }
        else if (showResult == ShowResult.Failed)
        {
            // reward
            if (placementId == _rewardVideoPlacementId)
            {
                if (nextRewardRunResult != null && nextRewardRunResult.OnError != null)
                {
                    nextRewardRunResult.OnError();
                }
            }

            Debug.LogWarning("The ad did not finish due to an error.");
        }

        if (placementId == _rewardVideoPlacementId)
        {
            nextRewardRunResult = null;
        }
    }

    public void OnUnityAdsReady(string placementId)
    {
    }

    public void OnUnityAdsDidError(string message)
    {
    }

    public void OnUnityAdsDidStart(string placementId)
    {
    }
}
#endif
