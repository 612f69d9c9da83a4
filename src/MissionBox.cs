/*
 * One mission tile tied by boxType to one kind of mission from MissionManager. On start and after
 * each claim it fetches the current mission of that kind and either hides itself when there is
 * none or shows the rewards, a description and, depending on isReady, a claim button or a progress
 * text. Claiming grants the coin and shuriken rewards, tells MissionManager to claim that kind,
 * then reloads the tile so the next mission of that kind takes its place.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionBox : MonoBehaviour
{
    public enum MissionBoxType {
        JUMP,
        BOSS,
        RUNNOKILL,
        KILLS
    }

    public MissionBoxType boxType = MissionBoxType.KILLS;
    public Button claimButton;
    public Text coinTxt;
    public Text shurikenTxt;
    public Text infoTxt;
    public Text progressTxt;

    public GameObject readyCheck;

    private MissionData _data;
    private bool _isCompleted = false;
    private int _missionIndex;

    // Use this for initialization
    void Start () {
        _checkDataMission();
	}

    private void _checkDataMission()
    {
        _updateMissionData();
        // A null mission means none is left of this kind; the tile deactivates itself and stays
        // hidden.
        if(_data == null)
        {
            gameObject.SetActive(false);
            return;
        }

        _updateMissonGUI();
    }

    private void _updateMissionData()
    {
        switch (boxType)
        {
            case MissionBoxType.BOSS:
                _data = MissionManager.getBossMission();
                break;
            case MissionBoxType.JUMP:
                _data = MissionManager.getJumpMission();
                break;
            case MissionBoxType.RUNNOKILL:
                _data = MissionManager.getRunNoKillMission();
                break;
            case MissionBoxType.KILLS:
                _data = MissionManager.getKillMission();
                break;
        }
    }

    /// <summary>
    /// Reads _data without a null check; it is only reached after _checkDataMission has confirmed
    /// _data is set.
    /// </summary>
    private void _updateMissonGUI()
    {
        coinTxt.text = _data.coinReward.ToString();
        shurikenTxt.text = _data.shurikenReward.ToString();
        _missionIndex = _data.missionIndex;

        switch (boxType)
        {
            case MissionBoxType.BOSS:
                infoTxt.text = "KILL " + _data.missionNumber + " BOSSES";
                break;
            case MissionBoxType.JUMP:
                infoTxt.text = "JUMP " + _data.missionNumber + " TIMES";
                break;
            case MissionBoxType.RUNNOKILL:
                infoTxt.text = "RUN " + _data.missionNumber + " M WITHOUT KILLING";
                break;
            case MissionBoxType.KILLS:
                infoTxt.text = "KILL " + _data.missionNumber + " ENEMIES";
                break;
        }

        // Ready missions show the claim button and check mark; others show the progress string
        // instead, e.g. a kill mission of 50 reads "KILL 50 ENEMIES" with its progress below.
        if (_data.isReady)
        {
            claimButton.gameObject.SetActive(true);
            progressTxt.gameObject.SetActive(false);
            readyCheck.SetActive(true);
        }else
        {
            claimButton.gameObject.SetActive(false);
            progressTxt.gameObject.SetActive(true);
            progressTxt.text = _data.progressString;
            readyCheck.SetActive(false);
        }
    }

    /// <summary>
    /// Rewards are granted before the mission is claimed, and the reload near the end then shows
    /// the following mission or hides the tile.
    /// </summary>
    public void ClickClaim()
    {
        Config.addCoin(_data.coinReward);
        WeaponManager.instance.addNumberOfShuriken(_data.shurikenReward);

        SoundManager.instance.playCatchedDiamond();

        switch (boxType)
        {
            case MissionBoxType.BOSS:
                MissionManager.claimBossMission();
                break;
            case MissionBoxType.JUMP:
                MissionManager.claimJumpMission();
                break;
            case MissionBoxType.RUNNOKILL:
                MissionManager.claimRunNoKillMission();
                break;
            case MissionBoxType.KILLS:
                MissionManager.claimKillMission();
                break;
        }

        MissionUI.instance.updateCoinUI();

        _checkDataMission();

        // The title screen's mission indicator is refreshed only when that handler exists in the
        // current scene.
        if (TitleCanvasHandler.instance != null)
        {
            TitleCanvasHandler.instance.updateMissionAvailable();
        }
    }
}
