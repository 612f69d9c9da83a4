/*
 * Holds life and power as integers and draws them as fill fractions of their maxima. The shuriken
 * count lives in WeaponManager and is only mirrored in the label. Start must run before the bars
 * are used, since it sets the top life from the hero level and fills both bars. Spending power or
 * shurikens is all or nothing: when the stock is short, it returns false and changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hero's life and power bars, the shuriken count and the boss health bar.
/// </summary>
public class PowerManager : MonoBehaviour
{
    public static PowerManager instance = null;

    public Image lifeBar, powerBar, bossHealthBar;
    public Text txtShuriken;
    public GameObject bossHealthPanel;

    private const int _maxPower = 100;
    private int _maxLife;
    private int _life;
    private int _power;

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
        // Each hero level adds 20 to the top life of 100.
        _maxLife = 100 + 20 * WeaponManager.instance.getHeroLevel();
        refill();
        bossHealthPanel.SetActive(false);
        _updateShurikenUI();
    }

    /// <summary>
    /// Life stops at 0, and reaching it ends the run.
    /// </summary>
    public void decreaseLife(int n)
    {
        _life = (_life > n) ? _life - n : 0;
        _updateBars();
        if (_life == 0)
        {
            GameManager.instance.endGame();
        }
    }

    public void refill()
    {
        _life = _maxLife;
        _power = _maxPower;
        _updateBars();
    }

    public bool decreaseShuriken(int n)
    {
        int stock = WeaponManager.instance.getNumberOfShuriken();
        if (stock < n)
        {
            return false;
        }
        WeaponManager.instance.setNumberOfShuriken(stock - n);
        _updateShurikenUI();
        return true;
    }

    public bool decreasePower(int n)
    {
        if (_power < n)
        {
            return false;
        }
        _power -= n;
        _updateBars();
        return true;
    }

    public void setBossHealth(float value, int health, int max)
    {
        bossHealthBar.fillAmount = value;
        // The panel hides once the health passed in reaches 0; the bar's fill comes from value
        // alone.
        bossHealthPanel.SetActive(health > 0);
    }

    private void _updateBars()
    {
        // At hero level 2 the top is 140, so 70 life fills half the bar; the float cast keeps the
        // division from truncating to 0.
        lifeBar.fillAmount = (float)_life / _maxLife;
        powerBar.fillAmount = (float)_power / _maxPower;
    }

    private void _updateShurikenUI()
    {
        txtShuriken.text = WeaponManager.instance.getNumberOfShuriken().ToString();
    }
}
