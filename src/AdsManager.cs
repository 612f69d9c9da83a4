/*
 * Decides when ads appear: on every eachTimeToShow-th play count it plays a Unity Ads video if one
 * is ready, otherwise it asks the AdMob singleton for an interstitial. Players marked ad-free
 * through Config see none.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour {
	public static int eachTimeToShow = 2;
	public static string adUnitAdmobFull = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
	public static string adUnitAdmobBanner = "YOUR_ADMOB_BANNER_UNIT_ID";
	
	public static void initAds() {

	}

	public static int getAdsNumber(){
		return PlayerPrefs.GetInt("num_of_ads_show", 0);
	}

	public static void addNumberAds(){
		int v = getAdsNumber();
		v ++;
		PlayerPrefs.SetInt("num_of_ads_show", v);
	}

	public static void showAds() {
		int n = Config.getNumOfPlay ();
		// With eachTimeToShow at 2, play counts 2 and 4 show an ad and 3 does not; a count of 0
		// also passes.
		if(n % eachTimeToShow == 0 && Config.isShowingAds()) {
			if(isVideoReady()) {				
				showVideoAds ();
			} else {
				if (AdmobAds.instance != null) {
					AdmobAds.instance.showAdmobAds();
				}
			}
		}
	}

	#region VideoAds

	public static void showVideoAds(){
		if(UnityEngine.Advertisements.Advertisement.IsReady()) {
			UnityEngine.Advertisements.Advertisement.Show("video");
		}
	}

	public static void showRewardVideoAds(){
		if(UnityEngine.Advertisements.Advertisement.IsReady()) {
			UnityEngine.Advertisements.Advertisement.Show("rewardedVideo");
		}
	}

	public static bool isVideoReady(){
		return UnityEngine.Advertisements.Advertisement.IsReady ();
	}
	#endregion
}
