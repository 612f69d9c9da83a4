/*
 * Shows the player's coin total on the title free-coin panel, read from Config once in Start and
 * again whenever updateCoinUI is called, and hides the panel with a touch sound on close.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Title free-coin panel, holding the FreeBox offers and the coin label.
/// </summary>
public class FreeCoinUI : MonoBehaviour
{
    public static FreeCoinUI instance = null;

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

    public void ClickCloseMe()
    {
        SoundManager.instance.playTouch();
        gameObject.SetActive(false);
    }
}
