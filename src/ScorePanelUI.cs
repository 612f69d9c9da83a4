/*
 * Fills the end-of-run labels from GameManager, ScoreManager and Config in one call, then shows an
 * ad; the buttons either replay through GameManager or load the Title scene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game score panel, shown at the end of a run.
/// </summary>
public class ScorePanelUI : MonoBehaviour
{
    public Text txtResult, txtMeter, txtKill, txtCoin, txtBestRun, txtTotalCoin;

    public void animateUpdateGUI()
    {
        txtResult.text = GameManager.instance.isWin ? "YOU WIN" : "GAME OVER";
        txtMeter.text = ScoreManager.instance.getMeterRun() + " m";
        txtKill.text = ScoreManager.instance.getEnemyCount().ToString();
        txtCoin.text = ScoreManager.instance.getCoinCount().ToString();
        txtBestRun.text = ScoreManager.instance.getBestMeterRun() + " m";
        txtTotalCoin.text = Config.getTotalCoin().ToString();

        // The ad is requested each time the labels are filled, so calling animateUpdateGUI twice
        // asks twice.
        AdsManager.showAds();
    }

    public void ClickReplay()
    {
        SoundManager.instance.playTouch();
        GameManager.instance.replay();
    }

    public void ClickHome()
    {
        SoundManager.instance.playTouch();
        Config.loadScene("Title");
    }
}
