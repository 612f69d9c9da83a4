/*
 * Redraws each upgrade's level and price from WeaponManager and handles upgrade clicks. A
 * successful upgrade refreshes this tab, the shop's coin label and the title's shop indicator. A
 * failed one re-reads the level to tell the top level apart from a coin shortage.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop's upgrade tab: each upgrade's level and price, in WeaponManager's order (0 hero,
/// 1 sword, 2 shuriken, 3 skill 1, 4 skill 2, 5 skill 3).
/// </summary>
public class SkillTabUI : MonoBehaviour
{
    public static SkillTabUI instance = null;

    public Text[] txtLevels;
    public Text[] txtPrices;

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
        refreshActivateTab();
    }

    public void refreshActivateTab()
    {
        // The loop runs over txtLevels, so txtPrices needs at least as many entries, in the same
        // order.
        for (int i = 0; i < txtLevels.Length; i++)
        {
            int level = WeaponManager.instance.getLevel(i);
            int top = WeaponManager.instance.getTopLevel(i);
            txtLevels[i].text = "LV " + level + "/" + top;
            // At level 17 of 17 the sword shows LV 17/17 and MAX instead of a price.
            txtPrices[i].text = (level < top) ? WeaponManager.instance.getUpgradePrice(i).ToString() : "MAX";
        }
    }

    public void ClickUpgrade(int i)
    {
        if (WeaponManager.instance.upgrade(i))
        {
            SoundManager.instance.playCatchedDiamond();
            refreshActivateTab();
            ShopSkillUI.instance.updateCoinUI();
            TitleCanvasHandler.instance.updateShopAvailable();
        }
        else
        {
            SoundManager.instance.playTouch();
            if (WeaponManager.instance.getLevel(i) >= WeaponManager.instance.getTopLevel(i))
            {
                Config.showInfoBox("THIS IS THE TOP LEVEL");
            }
            else
            {
                Config.showInfoBox("NOT ENOUGH COINS");
            }
        }
    }
}
