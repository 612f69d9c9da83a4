/*
 * An options dialog that loads and writes the music and sound settings through SoundManager and
 * offers continue, home and restart actions.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionPanel : MonoBehaviour {

    public Toggle musicTog, soundTog;

	// Use this for initialization
	void Start () {
        // The toggles take the stored settings on open, so they match SoundManager before the
        // player changes them.
        musicTog.isOn = SoundManager.instance.isMusicOn();
        soundTog.isOn = SoundManager.instance.isSoundOn();
	}
	
	public void ClickToggleMusic()
    {
        SoundManager.instance.setMusicOn(musicTog.isOn);
        SoundManager.instance.playTouch();
    }

    public void ClickToggleSound()
    {
        SoundManager.instance.setSoundOn(soundTog.isOn);
        SoundManager.instance.playTouch();
    }

    public void ClickCloseMe()
    {
        SoundManager.instance.playTouch();
        gameObject.SetActive(false);
    }

    public void ClickContinue()
    {
        SoundManager.instance.playTouch();
        GameCanvasHandler.instance.ClickContinue();
    }

    public void ClickHome()
    {
        SoundManager.instance.playTouch();
        // Home and restart call the same continue handler as ClickContinue before loading their
        // scene.
        GameCanvasHandler.instance.ClickContinue();

        Config.loadScene("Title");
    }

    public void ClickRestart()
    {
        SoundManager.instance.playTouch();
        GameCanvasHandler.instance.ClickContinue();

        Config.loadScene("Game");
    }
}
