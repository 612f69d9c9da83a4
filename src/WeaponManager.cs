using UnityEngine;

/// <summary>
/// Keeps the hero's upgrade levels and shuriken stock in PlayerPrefs, prices the upgrades and gives
/// each weapon its power.
/// </summary>
public class WeaponManager : MonoBehaviour
{
    public static WeaponManager instance = null;

    // Upgrade indexes: 0 hero, 1 sword, 2 shuriken, 3 skill 1, 4 skill 2, 5 skill 3.
    private static readonly string[] _levelKeys = { "hero_level", "player_sword_level", "player_shuriken_level", "player_skill1_level", "player_skill2_level", "player_skill3_level" };
    // The sword goes on to 17, where Player fires its fourth extra slash.
    private static readonly int[] _topLevels = { 10, 17, 10, 10, 10, 10 };
    // The next level costs its base price times the level it reaches.
    private static readonly int[] _basePrices = { 300, 200, 150, 250, 300, 400 };
    private const int _startShuriken = 50;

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

    public int getLevel(int i)
    {
        return PlayerPrefs.GetInt(_levelKeys[i], 0);
    }

    private void _setLevel(int i, int level)
    {
        // Capped at the top, so a restored or granted level never outruns the prefab arrays.
        PlayerPrefs.SetInt(_levelKeys[i], (level < _topLevels[i]) ? level : _topLevels[i]);
    }

    public int getTopLevel(int i)
    {
        return _topLevels[i];
    }

    public int getUpgradePrice(int i)
    {
        return _basePrices[i] * (getLevel(i) + 1);
    }

    /// <summary>
    /// Returns false, spending nothing, at the top level or when the coins are short.
    /// </summary>
    public bool upgrade(int i)
    {
        if (getLevel(i) >= _topLevels[i] || !Config.removeCoin(getUpgradePrice(i)))
        {
            return false;
        }
        _setLevel(i, getLevel(i) + 1);
        return true;
    }

    public int countCanUpgrade()
    {
        int coin = Config.getTotalCoin();
        int count = 0;
        for (int i = 0; i < _levelKeys.Length; i++)
        {
            if (getLevel(i) < _topLevels[i] && getUpgradePrice(i) <= coin)
            {
                count++;
            }
        }
        return count;
    }

    public int getHeroLevel()
    {
        return getLevel(0);
    }

    public void setHeroLevel(int level)
    {
        _setLevel(0, level);
    }

    public int getSwordLevel()
    {
        return getLevel(1);
    }

    public void setSwordLevel(int level)
    {
        _setLevel(1, level);
    }

    public int getShurikenLevel()
    {
        return getLevel(2);
    }

    public void setShurikenLevel(int level)
    {
        _setLevel(2, level);
    }

    public int getSkill1Level()
    {
        return getLevel(3);
    }

    public void setSkill1Level(int level)
    {
        _setLevel(3, level);
    }

    public int getSkill2Level()
    {
        return getLevel(4);
    }

    public void setSkill2Level(int level)
    {
        _setLevel(4, level);
    }

    public int getSkill3Level()
    {
        return getLevel(5);
    }

    public void setSkill3Level(int level)
    {
        _setLevel(5, level);
    }

    public int getNumberOfShuriken()
    {
        return PlayerPrefs.GetInt("num_of_shuriken", _startShuriken);
    }

    public void setNumberOfShuriken(int n)
    {
        PlayerPrefs.SetInt("num_of_shuriken", n);
    }

    public void addNumberOfShuriken(int n)
    {
        setNumberOfShuriken(getNumberOfShuriken() + n);
    }

    public int getPowerByTag(string tag)
    {
        switch (tag)
        {
            case "ninja_weapon_sword":
            case "ninja_weapon_sword2":
                return 10 + 5 * getSwordLevel();
            case "ninja_weapon_shuriken":
                return 7 + 3 * getShurikenLevel();
            case "ninja_weapon_skill":
            case "ninja_weapon_skill1":
                return 20 + 5 * getSkill1Level();
            case "ninja_weapon_skill2":
                return 30 + 5 * getSkill2Level();
            case "ninja_weapon_skill3":
                return 50 + 10 * getSkill3Level();
            default:
                return 0;
        }
    }

    /// <summary>
    /// Seconds that skill 2 lasts: 5 at level 0, half a second more each level.
    /// </summary>
    public float getSkill2TimerCurrent()
    {
        return 5f + 0.5f * getSkill2Level();
    }
}
