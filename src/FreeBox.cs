/*
 * A reward tile for one one-off action (share, like or rate) whose completion is stored in
 * PlayerPrefs under actionKey, so the claim button stays hidden once used. ClickAction opens the
 * matching URL, marks the action done and hides the button. Share and like also grant rewardCoin
 * one second later through Invoke, while rate only shows a thank-you message and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeBox : MonoBehaviour
{
    public enum BoxTypeFree {
        LIKE,
        SHARE,
        RATE
    }

    public BoxTypeFree boxType = BoxTypeFree.SHARE;
    public Button claimButton;

    public int rewardCoin = 300;
    public string actionKey = "";
    private bool _isCompleted;

    // Use this for initialization
    void Start()
    {
        _isCompleted = getIsCompleted();
        _updateUI();
	}

    private void _updateUI()
    {
        if (_isCompleted)
        {
            claimButton.enabled = false;
            claimButton.gameObject.SetActive(false);
        }else
        {
            claimButton.enabled = true;
            claimButton.gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update () {
		
	}

    private void _delayRewardCoins()
    {
        // Invoke finds the method by its name string, so renaming _rewardCoin stops the delayed
        // reward without a compile error.
        Invoke("_rewardCoin", 1f);
    }

    private void _rewardCoin(){
        Config.addCoin(rewardCoin);
        Config.showInfoBox("You got " + rewardCoin + " coins");
        FreeCoinUI.instance.updateCoinUI();
        SoundManager.instance.playCatchedDiamond();
    }

    private bool getIsCompleted()
    {
        // A missing key returns the default 0, meaning not done; any nonzero stored value counts
        // as done.
        int d = PlayerPrefs.GetInt(actionKey, 0);
        if (d == 0) return false;
        return true;
    }

    private void _setCompleted()
    {
        _isCompleted = true;
        PlayerPrefs.SetInt(actionKey, 1);
    }

    public void ClickAction()
    {
        switch (boxType)
        {
            case BoxTypeFree.SHARE:
                Application.OpenURL(Config.facebookShareURL);
                _delayRewardCoins();
                _setCompleted();
                _updateUI();
                break;

            case BoxTypeFree.LIKE:
                Application.OpenURL(Config.facebookPageURL);
                _delayRewardCoins();
                _setCompleted();
                _updateUI();
                break;

            case BoxTypeFree.RATE:

                // The rating URL depends on the platform, falling back to the web URL when neither
                // check is true.
                if (Config.isIOS()) {
                    Application.OpenURL(Config.rateiOSURL);
                }else if (Config.isAndroid()){
                    Application.OpenURL(Config.rateAndroidURL);
                }else
                {
                    Application.OpenURL(Config.rateWebURL);
                }

                Config.showInfoBox("THANK YOU VERY MUCH");
                SoundManager.instance.playCatchedDiamond();

                _setCompleted();
                _updateUI();
                break;

        }

        // Refreshes the coin display at once; for share and like the delayed reward refreshes it
        // again when it lands.
        FreeCoinUI.instance.updateCoinUI();

    }
}
