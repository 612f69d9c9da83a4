// Stand-in for the ad SDKs (Unity Ads' UnityEngine.Advertisements, the AdMob wrapper AdmobAds, the PeltaLor ads service): no ad network here; ads are logged.
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() { return false; }   // no ad network, no video ever loads
        public static void Show(string placementId) { Debug.Log("[ad] video '" + placementId + "' not shown: no ad network"); }
    }
}

public class AdmobAds : MonoBehaviour
{
    public static AdmobAds instance = null;

    void Awake()
    {
        if (instance == null) { instance = this; }
        else if (instance != this) { Destroy(gameObject); }
    }

    public void showAdmobAds() { Debug.Log("[ad] interstitial"); }
    public void showBannerTop() { Debug.Log("[ad] banner top"); }
    public void showBannerBottom() { Debug.Log("[ad] banner bottom"); }
    public void hideBanner() { Debug.Log("[ad] banner hidden"); }
}

public class PeltaLorAdsService
{
    public static PeltaLorAdsService instance = new PeltaLorAdsService();
    public bool isStartedAdsReward;
    public bool isAdsRewardAvailable() { return isStartedAdsReward; }
}
