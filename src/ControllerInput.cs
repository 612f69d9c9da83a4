using UnityEngine;

/// <summary>
/// The on-screen buttons, held back while the game isn't playing (paused or ended). In the tutorial
/// each press also reports its step to TutorialManager.
/// </summary>
public class ControllerInput : MonoBehaviour
{
    public static ControllerInput instance = null;

    public GameObject jumpButton, swordButton, shurikenButton, skill1Button, skill2Button, skill3Button;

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

    /// <summary>
    /// Shows the buttons the hero can use. The tutorial is left alone: TutorialManager shows the
    /// same buttons one step at a time.
    /// </summary>
    public void initController()
    {
        if (Config.isTutorial)
        {
            return;
        }

        jumpButton.SetActive(true);
        swordButton.SetActive(Player.instance.allowMeleeAttack);
        shurikenButton.SetActive(Player.instance.allowRangeAttack);
        skill1Button.SetActive(Player.instance.allowRangeAttack);
        skill2Button.SetActive(true);
        skill3Button.SetActive(true);
    }

    public void ClickJump()
    {
        if (!GameManager.instance.isPlayingGame()) return;
        Player.instance.Jump();
        _finishTutorialStep(0);
    }

    public void ClickSword()
    {
        if (!GameManager.instance.isPlayingGame()) return;
        Player.instance.MeleeAttack(0.4f);
        _finishTutorialStep(2);
    }

    public void ClickShuriken()
    {
        if (!GameManager.instance.isPlayingGame()) return;
        Player.instance.RangeAttack();
        _finishTutorialStep(3);
    }

    public void ClickSkill1()
    {
        if (!GameManager.instance.isPlayingGame()) return;
        Player.instance.SkillAttack1();
        _finishTutorialStep(4);
    }

    public void ClickSkill2()
    {
        if (!GameManager.instance.isPlayingGame()) return;
        Player.instance.SkillAttack2();
        _finishTutorialStep(5);
    }

    public void ClickSkill3()
    {
        if (!GameManager.instance.isPlayingGame()) return;
        Player.instance.SkillAttack3();
    }

    private void _finishTutorialStep(int stepIndex)
    {
        if (Config.isTutorial)
        {
            TutorialManager.instance.fireFinishStep(stepIndex);
        }
    }
}
