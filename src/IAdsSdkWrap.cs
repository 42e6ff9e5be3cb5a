/// <summary>
/// One ads platform, as ADUtil uses it.
/// </summary>
public interface IAdsSdkWrap
{
    void InitAD();

    bool IsRewardVideoReady();

    /// <summary>
    /// False when no ad could be shown.
    /// </summary>
    bool ShowRewardVideoAd(ADUtil.AdsDispResultRun rr);
}
