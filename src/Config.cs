/*
 * Holds static game settings and helpers: sharing and rating link strings, the current game mode
 * and stage, and getters and setters that keep coins, best run, play count, VIP, coin multiplier,
 * ad and tutorial flags in PlayerPrefs. Each value sits under its own key and has a default when
 * that key is absent. Some setters reach other systems: a new best run reports achievements, and
 * the play counter switches on rewarded ads. It also routes info messages to whichever canvas
 * handler exists and wraps scene loading and platform checks.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Config {

	public static string rateiOSURL = "itms-apps://itunes.apple.com/app/id0000000000";
	public static string rateAndroidURL = "market://details?id=com.example.game";
	public static string rateWebURL = "http://studio.example/game/";

	public static string facebookShareURL = "https://www.facebook.com/sharer/sharer.php?u=http://studio.example/game/";
	public static string twitterShareURL = "https://twitter.com/home?status=https://play.google.com/store/apps/details?id=com.example.game";
	public static string facebookPageURL = "https://www.facebook.com/examplestudiopage";
	public static string twitterURL = "https://twitter.com/examplestudio";
	public static string facebookGroupURL = "https://www.facebook.com/groups/000000000000000/";
	public static string googlePlusURL = "https://plus.google.com/+ExampleStudio/posts";
	public static string googleShareURL = "https://plus.google.com/share?url=http://studio.example/game/";

	public static int autoNumber = 0;
	public static bool isTutorial = false;

	public static int currentStage = 0; //Campain Mode

	/// <summary>
	/// Stored as the int value of enumGameMode; campaign is the mode until a setter runs.
	/// </summary>
	public static int gameMode = (int)enumGameMode.MODE_CAMPAIGN;

	public static void setGameModeSurvival(){
		gameMode = (int)enumGameMode.MODE_SURVIVAL;
	}

	public static void setGameModeCampaign(){
		gameMode = (int)enumGameMode.MODE_CAMPAIGN;
	}

	public static bool isSurvivalMode(){
		if (gameMode == (int)enumGameMode.MODE_SURVIVAL) {
			return true;
		}
		return false;
	}

	public static bool isCampaignMode(){
		if (gameMode == (int)enumGameMode.MODE_CAMPAIGN) {
			return true;
		}
		return false;
	}

	#region Campaing Mode

	/// <summary>
	/// Only ever raises the stored value: with 5 saved, setting 3 does nothing and setting 7 stores
	/// 7.
	/// </summary>
	public static int maxStageAvailable{
		set {
			if (value > maxStageAvailable) {
				PlayerPrefs.SetInt ("max_stage_avai", value);
			}
		}
		get {
			return PlayerPrefs.GetInt ("max_stage_avai", 0);
		}
	}
	#endregion

	public static int getCoinMultiple(){
		return PlayerPrefs.GetInt ("multi_coin_x", 1);
	}

	public static void setCoinMultiple(int x = 1){
		PlayerPrefs.SetInt ("multi_coin_x", x);
	}

	public static int getVIP(){
		return PlayerPrefs.GetInt ("player_vip", 0);
	}

	public static void setVIP(int v = 0){
		PlayerPrefs.SetInt ("player_vip", v);
	}

	public static void loadScene(string levelString){
		UnityEngine.SceneManagement.SceneManager.LoadScene (levelString);
	}

	#region Coin
	public static int getTotalCoin(){
		return PlayerPrefs.GetInt ("total_coin", 0);
	}

	public static void setTotalCoin(int val){
		PlayerPrefs.SetInt ("total_coin", val);
	}

	public static void addCoin(int val){
		int c = getTotalCoin ();
		c += val;
		setTotalCoin (c);
	}

	/// <summary>
	/// Refuses when the balance is short: with 50 coins, removing 80 returns false and leaves 50,
	/// while removing 30 leaves 20 and returns true.
	/// </summary>
	public static bool removeCoin(int val){
		bool b = false;
		int c = getTotalCoin ();
		if (c >= val) {
			c -= val;
			setTotalCoin (c);
			b = true;
		}
		return b;
	}
	#endregion

	#region Best Run
	/// <summary>
	/// Saves only a strictly higher run, then reports every threshold it reaches, so a new best of
	/// 600 reports 100 and 500. The score is reported on every call, even when it is not a new
	/// best.
	/// </summary>
	public static bool setBestRun(int runNum){
		int b = getBestRun ();
		bool result = false;
		if (runNum > b) {
			PlayerPrefs.SetInt ("best_run", runNum);
			result = true;

			//Report acv
			if (runNum >= 100) {
				MyGamePlayService.reportArchivement(100);
			}
			if (runNum >= 500) {
				MyGamePlayService.reportArchivement(500);
			}
			if (runNum >= 1000) {
				MyGamePlayService.reportArchivement(1000);
			}
			if (runNum >= 2000) {
				MyGamePlayService.reportArchivement(2000);
			}
			if (runNum >= 3000) {
				MyGamePlayService.reportArchivement(3000);
			}

		}
		
		MyGamePlayService.reportScore (runNum);

		return result;
	}

	public static int getBestRun(){
		return PlayerPrefs.GetInt ("best_run", 0);
	}
	#endregion

	public static int getIsUsedStarterGiftCode(){
		return PlayerPrefs.GetInt ("is_used_starter", 0);
	}

	public static void setIsUsedStarterGiftCode(){
		PlayerPrefs.SetInt ("is_used_starter", 1);
	}

	/// <summary>
	/// The title canvas takes precedence when both handlers exist; with neither, the message is
	/// dropped.
	/// </summary>
	public static void showInfoBox(string s){
		// For Title
		if(TitleCanvasHandler.instance != null) {
			TitleCanvasHandler.instance.showInfoBox(s);
		} else if(GameCanvasHandler.instance != null) { // For Game Canvas
			GameCanvasHandler.instance.showInfoBox(s);
		} else {
			// Nothing now
		}
	}

	public static bool isShowingAds(){
		// Defaults to 1, so ads show until setNoAds stores 0.
		int v = PlayerPrefs.GetInt ("is_showing_ads", 1);
		if (v == 0) {
			return false;
		}
		return true;
	}

	public static void setNoAds(){
		PlayerPrefs.SetInt ("is_showing_ads", 0);
	}

	public static bool isIOS(){
		return Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static bool isAndroid(){
		return Application.platform == RuntimePlatform.Android;
	}

	public static int getNumOfPlay(){
		return PlayerPrefs.GetInt ("NoOfPlay", 0);
	}

	public static void increaseNoOfPlay(){
		int v = getNumOfPlay ();
		v += 1;
		PlayerPrefs.SetInt ("NoOfPlay", v);
		// From the second recorded play on, rewarded ads are switched on.
		if (v >= 2) {
			PeltaLorAdsService.instance.isStartedAdsReward = true;
		}
	}

	/// <summary>
	/// Determines whether this instance is played tutorial.
	/// </summary>
	/// <returns><c>true</c> if this instance is played tutorial; otherwise, <c>false</c>.</returns>
	public static bool isPlayedTutorial(){
		int k = PlayerPrefs.GetInt ("played_tutorial", 0);
		if (k == 0) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Sets the played tutorial.
	/// </summary>
	public static void setPlayedTutorial(){
		PlayerPrefs.SetInt ("played_tutorial", 1);
	}
}
