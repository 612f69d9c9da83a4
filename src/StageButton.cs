using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stage of the stage picker, clickable once Config.maxStageAvailable reaches it.
/// </summary>
public class StageButton : MonoBehaviour
{
    public int stageIndex;

    void Start()
    {
        GetComponent<Button>().interactable = stageIndex <= Config.maxStageAvailable;
    }

    public void ClickStage()
    {
        SoundManager.instance.playTouch();
        Config.currentStage = stageIndex;
        Config.loadScene("Game");
    }
}
