/*
 * Handles the mode menu: each mode button stores the mode in Config, then loads the tutorial scene
 * if it has not been played, else campaign goes to stage select and survival straight into the
 * game.
 */
using UnityEngine;

public class GameModeUI : MonoBehaviour
{

    // Use this for initialization
	void Start () {
		
	}

    public void ClickCloseMe()
    {
        SoundManager.instance.playTouch();
        gameObject.SetActive(false);
    }

    public void ClickCampaign()
    {
        SoundManager.instance.playTouch();
        Config.setGameModeCampaign();
        if (Config.isPlayedTutorial())
        {
            Config.loadScene("StageSelect");
        }
        else
        {
            Config.loadScene("Tutorial");
        }
    }

    public void ClickSurvival()
    {
        SoundManager.instance.playTouch();
        Config.setGameModeSurvival();
        if (Config.isPlayedTutorial())
        {
            Config.loadScene("Game");
        } else
        {
            Config.loadScene("Tutorial");
        }
    }
	
}
