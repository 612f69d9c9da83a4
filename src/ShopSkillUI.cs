using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Title shop panel: tab 0 sells coin packs, tab 1 the upgrades; the coin and shuriken labels.
/// </summary>
public class ShopSkillUI : MonoBehaviour
{
    public static ShopSkillUI instance = null;

    /// <summary>
    /// The tab that the panel opens on; set before the panel is shown.
    /// </summary>
    public static int customActivateTabIndex = 0;

    public GameObject[] tabs;
    public Text txtCoin, txtShuriken;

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
        ClickActivateTab(customActivateTabIndex);
    }

    public void ClickActivateTab(int index)
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].SetActive(i == index);
        }

        if (SkillTabUI.instance != null)
        {
            SkillTabUI.instance.refreshActivateTab();
        }
        updateGUI();
    }

    public void updateCoinUI()
    {
        txtCoin.text = Config.getTotalCoin().ToString();
    }

    public void updateShurikenNumberUI()
    {
        txtShuriken.text = WeaponManager.instance.getNumberOfShuriken().ToString();
    }

    public void updateGUI()
    {
        updateCoinUI();
        updateShurikenNumberUI();
    }
}
