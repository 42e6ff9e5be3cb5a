// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ads are fetched or shown.
// Initialising takes a second (unscaled); from then an ad is ready, and Show tells each listener it
// started and finished.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public interface IUnityAdsListener
    {
        void OnUnityAdsReady(string placementId);
        void OnUnityAdsDidError(string message);
        void OnUnityAdsDidStart(string placementId);
        void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
    }

    public static class Advertisement
    {
        private const float LoadSeconds = 1f;
        private static List<IUnityAdsListener> listeners = new List<IUnityAdsListener>();
        private static float readyAt = float.MaxValue;

        public static void AddListener(IUnityAdsListener listener)
        {
            listeners.Add(listener);
        }

        public static void Initialize(string gameId, bool testMode)
        {
            readyAt = Time.unscaledTime + LoadSeconds;
        }

        public static bool IsReady(string placementId)
        {
            return Time.unscaledTime >= readyAt;
        }

        public static void Show(string placementId)
        {
            listeners.RemoveAll(l => l is Object o && o == null);
            EngineHost.Tell("ad: " + placementId);
            foreach (IUnityAdsListener listener in listeners.ToArray())
            {
                listener.OnUnityAdsDidStart(placementId);
                listener.OnUnityAdsDidFinish(placementId, ShowResult.Finished);
            }
        }
    }
}
