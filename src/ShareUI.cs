/*
 * Shows a prompt that asks the player to share, rate or join in order to keep playing, with the
 * step chosen by a counter stored in PlayerPrefs under "share_index". Start fills the labels for
 * the current step, and ClickAction opens the matching URL. Half a second later processSave
 * advances the counter, calls GameManager.processSaveMe and hides the panel. ClickCloseMe ends the
 * game instead, and isNeedToShow tells callers whether any step from 0 to maxAction is still left.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareUI : MonoBehaviour {
    public static int maxAction = 3;

    public Text infoTxt;
	public Text actionTxt;

    // Use this for initialization
    void Start () {
		// An index above 3 matches no case, so the labels keep whatever text they already had.
		switch(getShareIndex()) {
			case 0:
				setInfo("Share us on facebook to continue fighting");
				setActionText("Share us");
				break;
			case 1:
				setInfo("Share us on Google+ to continue fighting");
				setActionText("Share us");
				break;
			case 2:
				setInfo("Rate us 5 stars to continue fighting");
				setActionText("Rate");
				break;
			case 3:
				setInfo("Join Ninja Group to continue fighting");
				setActionText("Join us");
				break;
		}
    }

	public void setInfo(string s ) {
		infoTxt.text = s;
	}

	public void setActionText (string s) {
		actionTxt.text = s;

	}

    public void ClickCloseMe()
    {
        SoundManager.instance.playTouch();
        GameManager.instance.setGameState(GameManager.GameState.PLAYING);
        GameManager.instance.endGame();
        this.gameObject.SetActive(false);
    }

    public void ClickAction()
    {
        switch(getShareIndex()) {
		case 0:
			Application.OpenURL(Config.facebookShareURL);
			break;
		case 1:
			Application.OpenURL(Config.googleShareURL);
			break;
		case 2:
			// Picks the store rating page by platform and falls back to the web page on anything
			// else.
			if (Config.isAndroid()) {
						Application.OpenURL(Config.rateAndroidURL);
					} else if (Config.isIOS ()) {
						Application.OpenURL(Config.rateiOSURL);
					} else {
						Application.OpenURL(Config.rateWebURL);
					}
			break;
		case 3:
			Application.OpenURL(Config.facebookGroupURL);
			break;
		}
			// Cancelling first means repeated clicks restart the half-second delay, so only one
			// processSave runs per burst of clicks.
			CancelInvoke ("processSave");
			Invoke ("processSave", 0.5f);
	}

	void processSave() {
		// The counter advances only after an action was taken, never on close, so the next prompt
		// moves to the following step.
		finishCurrentShareIndex ();
		GameManager.instance.processSaveMe ();
		this.gameObject.SetActive(false);
		SoundManager.instance.playCatchedDiamond ();

	}

	public static int getShareIndex() {
		return PlayerPrefs.GetInt ("share_index", 0);
	}

	public static void finishCurrentShareIndex() {
		int mShare = getShareIndex ();
		mShare++;
		PlayerPrefs.SetInt("share_index", mShare);
	}

	public static bool isNeedToShow() {
		// Steps 0 through 3 count as pending, so the prompt shows four times; once the counter
		// reaches 4 this returns false.
		return getShareIndex () <= maxAction;
	}
}
