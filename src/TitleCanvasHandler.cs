/*
 * Drives the title screen as a scene singleton. Start plays the start sound, registers OneSignal
 * push handlers, initializes ads, refreshes the mission and shop badges, polls gift-ad
 * availability every three seconds and signs in to Play Games. Escape closes one open panel at a
 * time or, when none is open, opens a quit prompt. The Click methods are button handlers that play
 * a touch sound and open panels, with ClickShop choosing its tab from the flag updateShopAvailable
 * sets. The push user id saved by IdsAvailable lets sendDailyRewardNotification schedule a
 * reminder a day later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class TitleCanvasHandler : MonoBehaviour {
	public static TitleCanvasHandler instance = null;

	public GameObject dailyRewardPanel, optionPanel, confirmBoxPanel, shopPanel, freecoinPanel, missionPanel, accountPanel, modeSelectPanel, peltalorAdsPanel, giftAdsButton;
	public Text txtTimeDue;
	public GameObject noticeImg;
	public Text txtMissionAvailable;
	public GameObject missionNoticeImg;
	public Text txtShopAvailable;
	public GameObject shopNoticeImg;

	void Awake () {
		// The first handler becomes instance; any later copy destroys its own game object.
		if (instance == null) {
			instance = this;

		} else if (instance != this) {
			Destroy (this.gameObject);
		}
	}

	/// <summary>
	/// Filled by IdsAvailable once OneSignal reports ids; until then sendDailyRewardNotification
	/// does nothing.
	/// </summary>
	private string _pushUserID = string.Empty;
	private string _pushToken = string.Empty;
	// Use this for initialization
	void Start () {
        SoundManager.instance.playStartGame();
		//init one signal push notification
		OneSignal.StartInit ("YOUR_ONESIGNAL_APP_ID")
			.HandleNotificationOpened (HandleNotificationOpened)
			.EndInit ();
		OneSignal.IdsAvailable (IdsAvailable);

		//admob
        AdsManager.initAds ();

        updateMissionAvailable();
        // The shop badge is refreshed half a second later, and InvokeRepeating checks gift-ad
        // availability at once and then every 3 seconds.
        Invoke("updateShopAvailable",0.5f);

        //PeltaLor Ads
        InvokeRepeating("checkShowRewardGiftAds", 0f, 3f);

        // login play game
        MyGamePlayService.auth();
    }

    public void checkShowRewardGiftAds()
    {
        if (PeltaLorAdsService.instance.isAdsRewardAvailable() == true)
        {
            giftAdsButton.SetActive(true);
        } else
        {
            giftAdsButton.SetActive(false);
        }
    }

    public void updateShopAvailable()
    {
        // Also sets _isAvailableShopping, which ClickShop reads; until this first runs the flag is
        // false.
        int count = WeaponManager.instance.countCanUpgrade();
        if (count == 0)
        {
            shopNoticeImg.SetActive(false);
            _isAvailableShopping = false;
        }
        else
        {
            shopNoticeImg.SetActive(true);
            txtShopAvailable.text = count.ToString();
            _isAvailableShopping = true;
        }
            
    }

    public void updateMissionAvailable()
    {
        // Between 0 and 4, one per mission ladder with a ready step.
        int mNum = MissionManager.getNumberOfAvailableMission();
        if (mNum > 0)
        {
            txtMissionAvailable.text = mNum.ToString();
            missionNoticeImg.SetActive(true);
        } else
        {
            missionNoticeImg.SetActive(false);
        }
    }

    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SoundManager.instance.playTouch();
            // Checked in priority order, so each press closes only one panel, the confirm box
            // first; with none open it shows a quit prompt.
            if (confirmBoxPanel.activeSelf)
            {
                confirmBoxPanel.SetActive(false);
                // Hides the banner that the quit prompt shows.
                AdmobAds.instance.hideBanner();
            } else if (freecoinPanel.activeSelf)
            {
                FreeCoinUI.instance.ClickCloseMe();
            } else if (accountPanel.activeSelf)
            {
                accountPanel.SetActive(false);
            } else if (dailyRewardPanel.activeSelf)
            {
                dailyRewardPanel.SetActive(false);
                // The daily reward panel shows a top banner when opened, so it is hidden again
                // here.
                AdmobAds.instance.hideBanner();
            } else if (missionPanel.activeSelf)
            {
                missionPanel.SetActive(false);
            } else if (optionPanel.activeSelf)
            {
                optionPanel.SetActive(false);
            } else if (shopPanel.activeSelf)
            {
                shopPanel.SetActive(false);
            }
            else if (modeSelectPanel.activeSelf)
            {
                modeSelectPanel.SetActive(false);
            }
            else if (peltalorAdsPanel.activeSelf)
            {
                peltalorAdsPanel.SetActive(false);
            }
            else if (!confirmBoxPanel.activeSelf){
                confirmBoxPanel.SetActive(true);

                var confirmBox = confirmBoxPanel.GetComponent<ConfirmBoxUI>();
                confirmBox.setYesAction( ConfirmBoxUI.YesAction.QUITBOX);
                confirmBox.updateBoxType( ConfirmBoxUI.BoxType.YESNO );
                confirmBox.setInfo("ARE YOU SURE YOU WANT TO QUIT?");
                AdmobAds.instance.showBannerBottom();
            }
		}
	}

	/// <summary>
	/// Reuses the confirm box as a one-button message.
	/// </summary>
	public void showInfoBox(string s)
	{
		confirmBoxPanel.SetActive (true);
		var confirmBox = confirmBoxPanel.GetComponent<ConfirmBoxUI>();
		confirmBox.updateBoxType( ConfirmBoxUI.BoxType.OK );
		confirmBox.setInfo(s);
	}

	//push notif
	public void IdsAvailable(string userID, string pushToken) {
		_pushUserID = userID;
		_pushToken = pushToken;
	}
	/// <summary>
	/// Static so it can be registered during init, reaching the screen through instance: "Ninja
	/// Time" does nothing, "FREE 100 coins" only plays a sound, and any other title opens the daily
	/// reward panel.
	/// </summary>
	private static void HandleNotificationOpened(OSNotificationOpenedResult result){
		OSNotificationPayload payload = result.notification.payload;
		if (payload.title == "Ninja Time") {

		} else if (payload.title == "FREE 100 coins") {
            SoundManager.instance.playCatchedDiamond ();
            if (instance != null)
            {
            }
		} else {
            if (instance != null)
            {
                instance.ClickShowDailyRewardPanel ();
            }
		}
		
	}

	public void sendDailyRewardNotification(){
		if (_pushUserID != string.Empty) {
			var notification = new Dictionary<string, object> ();
			notification ["headings"] = new Dictionary<string, string> () { { "en", "FREE Coins" } };
			notification ["contents"] = new Dictionary<string, string> () { { "en", "Daily Reward is ready to collect!" } };
			notification ["include_player_ids"] = new List<string> () { this._pushUserID };
			// Schedules delivery 60*60*24 = 86400 seconds, one day, from now in UTC, written with
			// the "U" format pattern.
			notification ["send_after"] = DateTime.Now.ToUniversalTime().AddSeconds(60*60*24).ToString("U");
			OneSignal.PostNotification (notification, 
				delegate(Dictionary<string,object> responseSuccess) {
				}, 
				delegate(Dictionary<string,object> responseFailure) {
				}
			);
		}

	}

	//events
    private bool _isAvailableShopping = false;
	public void ClickPlay(){
        ClickShowModeSelectPanel();
	}
	public void ClickShowDailyRewardPanel(){
        SoundManager.instance.playTouch ();
		dailyRewardPanel.SetActive (true);
        AdmobAds.instance.showBannerTop();
	}
	
	public void ClickShowOptionPanel(){
		SoundManager.instance.playTouch ();
		optionPanel.SetActive (true);
	}
	public void ClickShowShopPanel(){
		SoundManager.instance.playTouch ();
		shopPanel.SetActive (true);
	}

    public void ClickSkill()
    {
        // The static tab index is set before opening, and an already existing shop UI is also
        // switched directly.
        ShopSkillUI.customActivateTabIndex = 1;
        ClickShowShopPanel();
        if (ShopSkillUI.instance != null)
        {
            ShopSkillUI.instance.ClickActivateTab(1);
        }
    }

    public void ClickShop()
    {
        // Tab 1 when updateShopAvailable last found upgrades, otherwise tab 0.
        if (_isAvailableShopping == true)
        {
            ShopSkillUI.customActivateTabIndex = 1;
        }
        else
        {
            ShopSkillUI.customActivateTabIndex = 0;
        }
        ClickShowShopPanel();

        if (ShopSkillUI.instance != null)
        {
            if (_isAvailableShopping == true)
            {
                ShopSkillUI.instance.ClickActivateTab(1);
            }
            else
            {
                ShopSkillUI.instance.ClickActivateTab(0);
            }

            // An existing shop UI also gets its skill tab and GUI refreshed.
            if (SkillTabUI.instance != null)
            {
                SkillTabUI.instance.refreshActivateTab();
            }

            ShopSkillUI.instance.updateGUI();
        }

    }

	public void ClickShowFreePanel(){
		SoundManager.instance.playTouch ();
		freecoinPanel.SetActive (true);
	}

	public void ClickShowMissionPanel(){
		SoundManager.instance.playTouch ();
		missionPanel.SetActive (true);
	}

	public void ClickShowAccountPanel(){
		SoundManager.instance.playTouch ();
		accountPanel.SetActive (true);
	}

    public void ClickShowModeSelectPanel()
    {
        SoundManager.instance.playTouch ();
        modeSelectPanel.SetActive (true);
    }

    public void ClickShowPeltaLorAdsPanel()
    {
        SoundManager.instance.playTouch();
        peltalorAdsPanel.SetActive(true);
    }

    public void ClickShowLeaderBoard()
    {
        SoundManager.instance.playTouch();
        // Signs in first when needed, then opens the leaderboard.
        MyGamePlayService.showLeaderBoard();
    }
}
