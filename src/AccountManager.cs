/*
 * Keeps a player's online account: it logs in, registers, saves progress to a web API and restores
 * it from there, and it remembers the session in PlayerPrefs. Each public entry point sets a
 * shared busy flag and starts one coroutine. That coroutine posts a form to apiURL plus a route,
 * clears the flag when the reply arrives, parses the JSON and reports through one of four
 * delegates. A successful login, register or restore stores the whole reply text and copies its
 * data fields into the private user record, which Awake rebuilds from the stored text when the
 * saved logged-in flag is set. Restoring writes the server's numbers into the coin and weapon
 * settings, and saving reads the same values back out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using System.Security.Cryptography;
using System.Text;
using SimpleJSON;

public class AccountManager : MonoBehaviour {
	/// <summary>
	/// Singleton set in Awake; any later copy destroys its own GameObject.
	/// </summary>
	public static AccountManager instance = null;

	public string gameID = "1";
	public Text usernameInfoTxt;
	public string apiURL;
	
	/// <summary>
	/// Filled from the data object of a server reply; its game_id and game_account_id build the
	/// restore and save URLs.
	/// </summary>
	private UserInfo _user = new UserInfo();
	
	public delegate void OnLogin (bool isSuccess, JSONNode jsonData, string message = "");
	public OnLogin onLogin;
	
	public delegate void OnRegister (bool isSuccess, JSONNode jsonData, string message = "");
	public OnRegister onRegister;
	
	public delegate void OnRestoreData (bool isSuccess, JSONNode jsonData, string message = "");
	public OnRestoreData onRestoreData;

	public delegate void OnSaveData(bool isSuccess = true, string message = "");
	public OnSaveData onSaveData;
	
	/// <summary>
	/// Set by save and restore calls; when true, replies that arrive without a network error are
	/// not passed on to the callback. Only ProcessSaveData sets it back to false when it finishes.
	/// </summary>
	private bool _isBackgroundSave = false;
	
	/// <summary>
	/// Busy flag that allows one request at a time: while it is set, login, register, save and
	/// restore return without starting anything or calling back. Each coroutine clears it as soon
	/// as its reply arrives, before handling the reply.
	/// </summary>
	private bool _isSendingData = false;

	private struct UserInfo {
		public string game_account_id;
		public string game_id;
		public string username;
		public string user_email;
		public JSONNode user_data;
	}
	
	void Awake() {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}
		
		// The session survives restarts through PlayerPrefs, so the user record is rebuilt from
		// the stored reply text.
		if(isLogined) {
			_updateUserFromJSONData();
		}
	}
	
	void Start() {
		updateUIUsername();
	}

	public void updateUIUsername() {
		if(usernameInfoTxt != null) {
			if(isLogined) {
				usernameInfoTxt.text = getUsername();
			} else {
				usernameInfoTxt.text = "[ Guest ]";
			}
		}
	}

	public string getUsername(){
		return _user.username;
	}

	public void updateAccountInfo() {

	}
	
	/// <summary>
	/// Backed by the PlayerPrefs int account_logined; any nonzero value reads as logged in.
	/// </summary>
	public bool isLogined {
		get {
			if(PlayerPrefs.GetInt("account_logined", 0) == 0){
				return false;
			}
			return true;
		}
		set {
			if(value){
				PlayerPrefs.SetInt("account_logined", 1);
			} else {
				PlayerPrefs.SetInt("account_logined", 0);
			}
		}
	}
	
	/// <summary>
	/// Full text of the last successful login, register or restore reply, parsed again on the next
	/// Awake.
	/// </summary>
	public string userInfoJSONString {
		get {
			return PlayerPrefs.GetString("account_json", string.Empty);
		}
		set {
			PlayerPrefs.SetString("account_json", value);
		}
	}
	
	public void login(string username, string user_pass) {
		if (_isSendingData) return;
		_isSendingData = true;
		StartCoroutine(ProcessSendLogin(username, user_pass));
	}

	/// <summary>
	/// PlayerPrefs.DeleteAll removes every saved key, including the coins and other local values
	/// Config keeps there. The UI already shows Guest because the flag is cleared before the
	/// refresh.
	/// </summary>
	public void logout() {
		isLogined = false;
		updateUIUsername();
		PlayerPrefs.DeleteAll();
	}
	
	/// <summary>
	/// Passing isSilence as true keeps replies without a network error from reaching onSaveData.
	/// </summary>
	public void saveDataToServer(bool isSilence = false) {
		if (_isSendingData) return;
		
		_isSendingData = true;
		_isBackgroundSave = isSilence;
		StartCoroutine(ProcessSaveData());
	}
	
	/// <summary>
	/// Restore Data and Update User
	/// isSilence Type: Background
	/// </summary>
	public void restoreDataFromServer(bool isSilence = false) {
		// Requires a logged-in user, because the URL is built from the stored game and account
		// ids.
		if(!isLogined) return;
		if (_isSendingData) return;
		
		_isBackgroundSave = isSilence;
		_isSendingData = true;
		StartCoroutine(ProcessSendRestore());
	}

	public void register(string username, string user_pass, string user_email) {
		if (_isSendingData) return;
		_isSendingData = true;
		StartCoroutine(ProcessSendRegister(username, user_pass, user_email));
	}
	
	private IEnumerator ProcessSendRegister(string username, string user_pass, string user_email) {

		WWWForm form = new WWWForm();
		form.AddField("username", username);
		form.AddField("user_pass", user_pass);
		form.AddField("user_email", user_email);
		if (Config.isIOS()) {
			form.AddField("platform", "ios");
		} else if (Config.isAndroid()) {
			form.AddField("platform", "android");
		} else {
			form.AddField("platform", "other");
		}
		
		// With the default gameID this is apiURL followed by register/1.
		string url = apiURL + "register/" + gameID;
		
		WWW w = new WWW(url, form);
		yield return w;

		// Cleared before the reply is handled, so the follow-up saveDataToServer after a
		// successful registration is not rejected as busy.
		_isSendingData = false;
		
		if(!string.IsNullOrEmpty(w.error)) {

			onRegister (false, null, w.error);
		} else {
			
			JSONNode n = JSON.Parse(w.text);

			// An errorcode of 0 is handled as failure and any other value as success; the message
			// field carries the server's text. Login, restore and save use the same rule.
			if (n["errorcode"].AsInt == 0) {
				onRegister (false, null, n["message"]);
			} else {
				_updateStringToUserData(w.text, n);
				isLogined = true;
				
				// The record is filled and the flag set before the callback, so listeners can
				// already read getUsername.
				onRegister (true, n["data"]);
				
				updateUIUsername();
				
				//Update Score after register new Account
				saveDataToServer(true);
			}
		}
	}

	private IEnumerator ProcessSendLogin(string username, string user_pass) {
		WWWForm form = new WWWForm();
		form.AddField("username", username);
		form.AddField("user_pass", user_pass);

		string url = apiURL + "login/" + gameID;
		
		WWW w = new WWW(url, form);
		yield return w;

		_isSendingData = false;
		
		if(!string.IsNullOrEmpty(w.error)) {	
			onLogin(false, null, w.error);
		} else {
			
			JSONNode n = JSON.Parse(w.text);

			if (n["errorcode"].AsInt == 0) {
				onLogin (false, null, n["message"]);
			} else {
				_updateStringToUserData(w.text, n);
				isLogined = true;
				
				onLogin (true, n["data"]);
				
				updateUIUsername();
			}
		}
	}
	
	private IEnumerator ProcessSendRestore() {
		
		WWWForm form = new WWWForm();
		form.AddField("game_account_id", _user.game_account_id);
		
		// Unlike save, which uses the gameID field, this URL uses the game id stored from the last
		// reply, for example getuserdata/1/42 for game 1 and account 42.
		string url = apiURL + "getuserdata/" + _user.game_id + "/" + _user.game_account_id;

		WWW w = new WWW(url, form);
		yield return w;

		_isSendingData = false;
		
		if(!string.IsNullOrEmpty(w.error)) {			
			onRestoreData(false, null, w.error);
		} else {

			JSONNode n = JSON.Parse(w.text);
			if (n["errorcode"].AsInt == 0) {
				if (!_isBackgroundSave) {
					onRestoreData(false, null, n["message"]);
				}
			} else {
				// The reply is stored first so that restoreUserData reads the freshly received
				// user_data.
				_updateStringToUserData(w.text, n);
				restoreUserData();
				
				if (!_isBackgroundSave) {
					onRestoreData(true, n["data"], n["message"]);
				}
			}
		}
	}
	
	/// <summary>
	/// Takes the reply already parsed as n and persists the raw text unchanged.
	/// </summary>
	private void _updateStringToUserData(string jsonString, JSONNode n) {
		userInfoJSONString = jsonString;
		
			
		_user.game_id = n["data"]["game_id"];
		_user.game_account_id = n["data"]["game_account_id"];
		_user.username = n["data"]["username"];
		_user.user_email = n["data"]["user_email"];
		_user.user_data = n["data"]["user_data"];
	}

	/// <summary>
	/// Same field mapping as _updateStringToUserData, but parsed from the PlayerPrefs copy.
	/// </summary>
	private void _updateUserFromJSONData() {
		JSONNode n = JSON.Parse(userInfoJSONString);
		_user.game_id = n["data"]["game_id"];
		_user.game_account_id = n["data"]["game_account_id"];
		_user.username = n["data"]["username"];
		_user.user_email = n["data"]["user_email"];
		_user.user_data = n["data"]["user_data"];
	}
	
	/// <summary>
	/// Public, so it can re-apply the last user_data without a request; each key feeds one Config
	/// or WeaponManager setter and matches a field that ProcessSaveData posts.
	/// </summary>
	public void restoreUserData() {

		
		JSONNode n = _user.user_data;
		
		Config.setTotalCoin(n ["total_coin"].AsInt);
		WeaponManager.instance.setHeroLevel(n ["hero_level"].AsInt);
		WeaponManager.instance.setSwordLevel(n ["player_sword_level"].AsInt);
		WeaponManager.instance.setShurikenLevel(n ["player_shuriken_level"].AsInt);
		WeaponManager.instance.setSkill1Level(n ["player_skill1_level"].AsInt);
		WeaponManager.instance.setSkill2Level(n ["player_skill2_level"].AsInt);
		WeaponManager.instance.setSkill3Level(n ["player_skill3_level"].AsInt);
		WeaponManager.instance.setNumberOfShuriken(n ["num_of_shuriken"].AsInt);
	}

	private IEnumerator ProcessSaveData() {
		WWWForm form = new WWWForm();
		
		string url = apiURL + "savedata/" + gameID + "/" + _user.game_account_id;

		form.AddField("total_coin", Config.getTotalCoin());
		form.AddField("hero_level", WeaponManager.instance.getHeroLevel());
		form.AddField("player_sword_level", WeaponManager.instance.getSwordLevel());
		form.AddField("player_shuriken_level", WeaponManager.instance.getShurikenLevel());
		form.AddField("player_skill1_level", WeaponManager.instance.getSkill1Level());
		form.AddField("player_skill2_level", WeaponManager.instance.getSkill2Level());
		form.AddField("player_skill3_level", WeaponManager.instance.getSkill3Level());
		form.AddField("num_of_shuriken", WeaponManager.instance.getNumberOfShuriken());
		
		WWW w = new WWW(url, form);
		yield return w;

		_isSendingData = false;

		if (!string.IsNullOrEmpty (w.error)) {
			onSaveData(false, w.error);
		} else {
			// Background saves skip parsing and the callback, so only a network error reaches
			// onSaveData for them.
			if (!_isBackgroundSave) {
				JSONNode n = JSON.Parse(w.text);
				if (n["errorcode"].AsInt == 0) {
					onSaveData(false, n["message"]);
				} else {
					onSaveData(true, n["message"]);
				}
			}
		}
		
		// Reset after every save, whether or not it failed.
		_isBackgroundSave = false;
	}

	public void autoUpdateToServer() {
		// Silent save, skipped when the player is logged out or no network is reachable.
		if (isLogined && (Application.internetReachability != NetworkReachability.NotReachable)) {
			saveDataToServer (true);
		}
	}
}
