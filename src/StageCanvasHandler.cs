/*
 * Runs a world-picker screen in which each entry of worlds is a panel and only one is active at a
 * time. Start derives the starting world from Config.maxStageAvailable at six stages per world and
 * clamps it to the last world. _activateWorld toggles the panels, sets the title and saves the
 * index through lastActivatedWorld. It then refreshes the navigation buttons and a background
 * sprite that cycles through maxBackground images.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageCanvasHandler : MonoBehaviour
{

    public GameObject[] worlds;
    public GameObject preButton;
    public GameObject nextButton;
    public Text titleInfo;
    public Image backgroundImg;
    public int maxBackground = 4;

    int _currentWorld;
    int _maxWorld;

    // Use this for initialization
    void Start()
    {
        _maxWorld = worlds.Length;
        // Six stages per world; for example, 13 available stages gives 13/6 ≈ 2.17, which floors
        // to world index 2, the third world.
        _currentWorld = Mathf.FloorToInt(Config.maxStageAvailable / 6f);
        // After the last stage is won, the picker stays on the last world.
        if (_currentWorld >= _maxWorld)
        {
            _currentWorld = _maxWorld - 1;
        }
        _updateNaviButton();
        _activateWorld(_currentWorld);
    }

    void _activateWorld(int val)
    {
        for (int countWorld = 0; countWorld < _maxWorld; countWorld++)
        {
            if (countWorld == val)
            {
                worlds[countWorld].SetActive(true);
            }
            else
            {
                worlds[countWorld].SetActive(false);
            }
        }
        // Shows the index one-based, so world 0 reads "WORLD #1".
        titleInfo.text = "WORLD #" + (val + 1).ToString("D1");

        // Writes to PlayerPrefs on every activation, including the first one from Start.
        lastActivatedWorld = val;

        _updateNaviButton();
        _updateBackground();
    }

    void _updateBackground() {
        // Backgrounds repeat every maxBackground worlds; world 5 with 4 backgrounds loads "bg/bg1"
        // from Resources.
        int val = _currentWorld % maxBackground;
        string im = "bg/bg" + val;
        Sprite sp = Resources.Load(im, typeof(Sprite)) as Sprite;

        backgroundImg.sprite = sp;
    }

    void _updateNaviButton()
    {
        // The first world hides the previous button and the last world hides the next button.
        if (_currentWorld == 0)
        {
            preButton.SetActive(false);
            nextButton.SetActive(true);
        }
        else if (_currentWorld == _maxWorld - 1)
        {
            nextButton.SetActive(false);
            preButton.SetActive(true);
        }
        else
        {
            nextButton.SetActive(true);
            preButton.SetActive(true);
        }
    }


    public void ClickNextWorld()
    {
        SoundManager.instance.playTouch();
        // The modulo wraps past the end; with 5 worlds, index 4 goes back to 0.
        _currentWorld = (_currentWorld + 1) % _maxWorld;
        _activateWorld(_currentWorld);
    }

    public void ClickPreviousWorld()
    {
        // Unlike next, going back does not wrap; at world 0 it returns without a sound.
        if (_currentWorld <= 0)
        {
            return;
        }
        SoundManager.instance.playTouch();
        _currentWorld--;
        _activateWorld(_currentWorld);
    }

    public int lastActivatedWorld
    {
        get { return PlayerPrefs.GetInt("last_activated_world", 0); }
        set { PlayerPrefs.SetInt("last_activated_world", value); }

    }

    public void ClickBack()
    {
        SoundManager.instance.playTouch();

        Config.loadScene("Title");
    }

}
