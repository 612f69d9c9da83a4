/*
 * Runs a scripted tutorial keyed by _stepIndex. Start shows the first instruction and hides the
 * action buttons. Each nextStep shows a praise line, and 2 seconds later chooseNextStep shows the
 * instruction for the new index. Steps 2 to 4 hide jumping, spawn an enemy with the trap in front
 * of it, and hold progress until TutorialTrap pauses time and calls setUnHold. fireFinishStep
 * advances only when the reported step matches the current one, then resumes time. ClickNext ends
 * the tutorial and loads the next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance = null;

    public Text infoText;
    public Text coolText;
    public string[] coolTextStrings;
    public string[] instructionStrings;
    public GameObject tutTrap;
    public GameObject jumpButton;
    public GameObject nextButton;
    public GameObject buttonSword;
    public GameObject buttonShuriken;
    public GameObject buttonBomb;
    public GameObject buttonBlade;

    private int _stepIndex;
    private bool _isOnHold;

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

    // Use this for initialization
    void Start()
    {
        _stepIndex = 0;
        setInfo(instructionStrings[0]);
        nextButton.SetActive(false);
        buttonSword.SetActive(false);
        buttonShuriken.SetActive(false);
        buttonBomb.SetActive(false);
        buttonBlade.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void setNoJump()
    {
        jumpButton.SetActive(false);
    }

    public void setJumpReady()
    {
        jumpButton.SetActive(true);
    }

    public void nextStep()
    {
        // Ignored while on hold or after step 6. chooseNextStep reads instructionStrings up to
        // index 6, so that array needs seven entries.
        if (_isOnHold || _stepIndex >= 6)
        {
            return;
        }

        // Captured before the increment, so step 0 shows coolTextStrings[0].
        int coolStringIndex = _stepIndex;

        hideInfo();

        if (coolStringIndex >= coolTextStrings.Length)
        {
            // Wraps when there are fewer praise lines than steps: with 3 strings, step 4 uses
            // index 1.
            coolStringIndex = coolStringIndex % coolTextStrings.Length;
        }

        coolText.text = coolTextStrings[coolStringIndex];
        coolText.gameObject.SetActive(true);

        SoundManager.instance.playCatchedDiamond();
        _stepIndex++;
        // Invoke runs on scaled time, so this delay waits while pauseScreen has time stopped.
        Invoke("chooseNextStep", 2F);

        // These steps require the player to pass the trap before moving on, so jumping is disabled
        // and progress is held.
        if (_stepIndex == 2 || _stepIndex == 3 || _stepIndex == 4)
        {
            setNoJump();
            setOnHold();

            if (_stepIndex == 2)
            {
                initEnemy(0);
            }
            else if (_stepIndex == 3 || _stepIndex == 4 || _stepIndex == 5)
            {
                initEnemy(1);
            }

        }
        else
        {
            setJumpReady();
        }

        if (_stepIndex >= 4)
        {
            nextButton.SetActive(true);
        }

        switch (_stepIndex)
        {
            case 2:
                buttonSword.SetActive(true);
                break;
            case 3:
                buttonSword.GetComponent<TutorialTextEffect>().stopEffect();
                buttonShuriken.SetActive(true);
                break;
            case 4:
                // Refills power so the newly shown skill can be used straight away.
                PowerManager.instance.refill();
                buttonShuriken.GetComponent<TutorialTextEffect>().stopEffect();
                buttonBomb.SetActive(true);
                break;
            case 5:
                PowerManager.instance.refill();
                buttonBomb.GetComponent<TutorialTextEffect>().stopEffect();
                buttonBlade.SetActive(true);
                // On the last step, the blade button stops pulsing after 7 seconds, and the
                // tutorial ends on its own after 15 seconds.
                Invoke("_stopBladeEffect", 7f);
                Invoke("ClickNext", 15F);
                break;
            default:
                break;
        }
    }

    void _stopBladeEffect()
    {
        buttonBlade.GetComponent<TutorialTextEffect>().stopEffect();
    }

    public void setUnHold()
    {
        _isOnHold = false;
    }

    public void setOnHold()
    {
        _isOnHold = true;
    }

    public void initEnemy(int tutTrapStatus = 0)
    {
        if (tutTrapStatus == 0)
        {
            // The enemy spawns 20 units ahead, with the trap closer so the player reaches it
            // first: 17 units for status 0, 15 otherwise.
            EnemyManager.instance.initEnemy(new Vector3(Player.instance.getX() + 20F, 0F, 0F));
            tutTrap.transform.position = new Vector3(Player.instance.getX() + 17F, 0F, 0F);
        }
        else
        {
            EnemyManager.instance.initEnemy(new Vector3(Player.instance.getX() + 20F, 0F, 0F));
            tutTrap.transform.position = new Vector3(Player.instance.getX() + 15F, 0F, 0F);
        }
    }

    public void chooseNextStep()
    {
        setInfo(instructionStrings[_stepIndex]);
    }

    public void fireFinishStep(int stepIndex = 0)
    {
        // A report for any other step is ignored. continueScreen restores the time scale that the
        // trap set to 0.
        if (stepIndex == _stepIndex)
        {
            nextStep();
            continueScreen();
        }
    }

    public void hideInfo()
    {
        infoText.gameObject.SetActive(false);
    }

    public void setInfo(string s)
    {
        infoText.text = s;
        infoText.gameObject.SetActive(true);
        coolText.gameObject.SetActive(false);
    }

    public void pauseScreen()
    {
        Time.timeScale = 0F;
    }

    public void continueScreen()
    {
        Time.timeScale = 1F;
    }

    public void ClickNext()
    {
        // The tutorial flags are set before the scene load so the next scene starts out of
        // tutorial mode.
        Config.isTutorial = false;
        Config.setPlayedTutorial();

        if (Config.isCampaignMode())
        {
            Config.loadScene("StageSelect");
        }
        else
        {
            Config.loadScene("Game");
        }
    }
}
