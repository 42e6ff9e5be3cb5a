public static class GameAppCtrl
{
    /// <summary>
    /// True on a mobile build.
    /// </summary>
    public static bool IsMobile
    {
        get
        {
#if UNITY_ANDROID || UNITY_IOS
            return true;
#else
            return false;
#endif
        }
    }
}
