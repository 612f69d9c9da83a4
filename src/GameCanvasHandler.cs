/*
 * Serves the Game and Tutorial canvas through a scene-wide instance: it reuses the confirm box as
 * a one-button message, shows the share panel, and hides or shows the whole ControllerInput
 * object. Pausing stops time but moves the game state to PAUSED only from playing, so pausing an
 * ended game leaves its state alone. Continuing restores time and returns only PAUSED to PLAYING.
 */
using UnityEngine;

/// <summary>
/// Game and Tutorial canvas: info box, share panel, the controller's buttons and pausing (time and game state).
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
        var confirmBox = confirmBoxPanel.GetComponent<ConfirmBoxUI>();
        confirmBox.updateBoxType(ConfirmBoxUI.BoxType.OK);
        confirmBox.setInfo(s);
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
        // A time scale of 0 halts anything driven by scaled frame time until ClickContinue sets it
        // back to 1.
        Time.timeScale = 0f;
        if (GameManager.instance.isPlayingGame())
        {
            GameManager.instance.setGameState(GameManager.GameState.PAUSED);
        }
        optionPanel.SetActive(true);
    }

    public void ClickContinue()
    {
        Time.timeScale = 1f;
        if (GameManager.instance.getGameState() == GameManager.GameState.PAUSED)
        {
            GameManager.instance.setGameState(GameManager.GameState.PLAYING);
        }
        optionPanel.SetActive(false);
    }
}
