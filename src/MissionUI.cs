using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mission panel of Title and Game, holding the MissionBox entries and the coin label.
/// </summary>
public class MissionUI : MonoBehaviour
{
    public static MissionUI instance = null;

    public Text txtCoin;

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

    void Start()
    {
        updateCoinUI();
    }

    public void updateCoinUI()
    {
        txtCoin.text = Config.getTotalCoin().ToString();
    }

    /// <summary>
    /// In Game the score panel follows, which counts the run.
    /// </summary>
    public void ClickCloseMe()
    {
        SoundManager.instance.playTouch();
        gameObject.SetActive(false);

        if (GameManager.instance != null)
        {
            GameManager.instance.showScorePanel();
        }
    }
}
