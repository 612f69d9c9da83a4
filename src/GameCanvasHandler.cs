using UnityEngine;

/// <summary>
/// Game and Tutorial canvas: info box, share panel, the controller's buttons and pausing.
/// </summary>
public class GameCanvasHandler : MonoBehaviour
{
    public static GameCanvasHandler instance = null;

    public GameObject sharePanel, optionPanel, confirmBoxPanel;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void showInfoBox(string s)
    {
        confirmBoxPanel.SetActive(true);
        var temp = confirmBoxPanel.GetComponent<ConfirmBoxUI>();
        temp.updateBoxType(ConfirmBoxUI.BoxType.OK);
        temp.setInfo(s);
    }

    public void showSharePanel()
    {
        sharePanel.SetActive(true);
    }

    public void hideController()
    {
        ControllerInput.instance.gameObject.SetActive(false);
    }

    public void showController()
    {
        ControllerInput.instance.gameObject.SetActive(true);
    }

    public void ClickPause()
    {
        SoundManager.instance.playTouch();
        Time.timeScale = 0f;
        optionPanel.SetActive(true);
    }

    public void ClickContinue()
    {
        Time.timeScale = 1f;
        optionPanel.SetActive(false);
    }
}
