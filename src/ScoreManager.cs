/*
 * Tracks one run's coins, distance and hit or combo chains, and updates the HUD text for them
 * through a static instance. Start loads totals and the coin multiplier from Config, chooses the
 * campaign or endless display, and schedules _calculateMeter every half second. That method turns
 * the player's x position into meters and passes it to GameManager and StatisticManager. Attack
 * methods bump numOfFire, and showHit compares it with the fire count of the last hit to classify
 * each hit as a chain hit or a combo. calculateScore banks the run's coins into Config.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager instance = null;

    public Text txtCoin;
    public Text txtHit;
    public GameObject hitSignal;
    public Text txtCombo;
    public GameObject comboSignal;
    public Text txtMeter;
    public Text txtVIP;
    public Text txtLevelIntro;

    private Animator _hitAnim;
    private Animator _comboAnim;

    private int coinCount;
    private int enemyCount;
    private int totalCoin;
    private int _meter;
    private int _numOfSwordFire;
    private int _numOfShurikenFire;
    private int _numOfJump;
    private int _numOfApexJump;
    private int _numOfSkill1;
    [HideInInspector]
    public int numOfFire;

    /// <summary>
    /// The numOfFire value at the most recent hit that started or extended a chain.
    /// </summary>
    private int _lastHit;
    private int _numOfHit;
    private int _numOfCombo;
    private int _coinMultiple = 1;

    /// <summary>
    /// Cleared by the first kill, after which runWithoutKill stops being updated.
    /// </summary>
    private bool _isNotKill = true;


    private void Awake()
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

    // Use this for initialization
    void Start()
    {		
        initScore();
        _hideHit();
        _hideCombo();

        // Repeats every 0.5 seconds for the life of this component.
        InvokeRepeating("_calculateMeter", 0.5F, 0.5F);
        // Overwrites the total that initScore has just loaded from PlayerPrefs.
        totalCoin = Config.getTotalCoin();

        _hitAnim = hitSignal.GetComponent<Animator>();
        _comboAnim = comboSignal.GetComponent<Animator>();

        _coinMultiple = Config.getCoinMultiple();

        if (Config.getVIP() > 0)
        {
            txtVIP.text = "VIP" + Config.getVIP();
        }

        if (!Config.isTutorial)
        {
            if (Config.isCampaignMode())
            {
                txtMeter.gameObject.SetActive(false);
                txtLevelIntro.gameObject.SetActive(true);
                // currentStage is shown plus one, so stage 0 displays as LEVEL #1.
                txtLevelIntro.text = "LEVEL #" + (Config.currentStage + 1);
                Invoke("_hideLevelIntro", 2);
            }
            else
            {
                txtLevelIntro.gameObject.SetActive(false);
            }
        }
    }

    private void _hideLevelIntro()
    {
        SoundManager.instance.playTouch();
        txtLevelIntro.gameObject.SetActive(false);
    }

    private void _setKilled()
    {
        _isNotKill = false;
    }


    public void calculateScore()
    {
        // coinCount is not cleared here, so a second call would add the same coins again.
        totalCoin += coinCount;
        Config.addCoin(coinCount);
        Config.setBestRun(_meter);
    }

    public int getHit()
    {
        // The same attack hit again: this extends the combo. For example, with _lastHit 3,
        // numOfFire still 3 and combo 1, the combo becomes 2.
        if (numOfFire == _lastHit)
        {
            _numOfCombo++;
            _numOfHit++;
        }
        else if (numOfFire - _lastHit == 1)
        {
            // A hit from the next attack continues the hit chain but restarts the combo at 1.
            _numOfHit++;
            _numOfCombo = 1;
            _lastHit = numOfFire;
        }
        else
        {
            // A skipped attack breaks the chain, so counting starts over at one hit with no combo.
            _numOfHit = 1;
            _numOfCombo = 0;
            _lastHit = numOfFire;
        }

        return _numOfHit;
    }

    public int getCombo()
    {
        return _numOfCombo;
    }

    public void increaseFire()
    {
        numOfFire++;
    }

    public void increaseSwordFire()
    {
        _numOfSwordFire++;
        increaseFire();
    }

    public void increaseShurikenFire()
    {
        _numOfShurikenFire++;
        increaseFire();
    }

    public void increaseSkillAttack1()
    {
        _numOfSkill1++;
        increaseFire();
    }

    public void increaseJump()
    {
        _numOfJump++;
    }

    public void increaseJumpApex()
    {
        _numOfApexJump++;
    }
       
    private void _calculateMeter()
    {
        // The cast truncates, so x = 12.9 gives 12 m.
        _meter = (int)Player.instance.gameObject.transform.position.x;

        if (!Config.isCampaignMode())
        {
            txtMeter.text = _meter + " m";
        }

        GameManager.instance.setMeter(_meter);

        if (_isNotKill)
        {
            // The setter keeps only larger values, so this records the farthest distance reached
            // before the first kill.
            StatisticManager.runWithoutKill = _meter;
        }
    }

    public int getMeterRun()
    {
        return _meter;
    }

    public int getBestMeterRun()
    {
        return Config.getBestRun();
    }

    public int getCoinCount()
    {
        return coinCount;
    }

    public int getEnemyCount()
    {
        return enemyCount;
    }

    public int getTotalCoin()
    {
        return totalCoin;
    }
		
	public void initScore()
    {
        loadScoreFromRef();
        updateUI();
    }


    public static ScoreManager getInstance()
    {
        return ScoreManager.instance;
    }

    public void loadScoreFromRef()
    {
        totalCoin = PlayerPrefs.GetInt("total_coin", 0);
    }

    public void showHit()
    {
        // Cancelling the pending hide restarts the 3 second display for each new hit.
        CancelInvoke("_hideHit");
        getHit();

        int coinPlus = 0;

        // Combo bonus: 2 gives 10 and 3 gives 15, then (combo - 2) × 10, so 4 gives 20 and 5 gives
        // 30. increaseCoin then multiplies the bonus.
        if (_numOfCombo > 1)
        {
            CancelInvoke("_hideCombo");
            SoundManager.instance.playCatchedDiamond();

            if (_numOfCombo == 2)
            {
                coinPlus = 10;
            }
            else if (_numOfCombo == 3)
            {
                coinPlus = 15;
            }
            else
            {
                coinPlus = (_numOfCombo - 2) * 10;
            }   

            increaseCoin(coinPlus);
            txtCombo.text = _numOfCombo + " kills combo\n +" + coinPlus;
            comboSignal.SetActive(true);
            _comboAnim.Play("ZoomOne");
            Invoke("_hideCombo", 3F);
        }
        else
        {
            string hitString = _numOfHit + " hit";
            if (_numOfHit > 1)
            {
                hitString += "s";
            }
            txtHit.text = hitString;
            hitSignal.SetActive(true);
            _hitAnim.Play("ZoomOne");
            Invoke("_hideHit", 3F);
        }
    }

    public void resetHit()
    {
        _numOfHit = 0;
        _hideHit();
    }

    public void _hideHit()
    {
        hitSignal.SetActive(false);
    }

    public void _hideCombo()
    {
        comboSignal.SetActive(false);
    }

    public void saveTotalCoinToRef()
    {
        PlayerPrefs.SetInt("total_coin", totalCoin);
    }

    public void updateUI()
    {
        updateCoinUI();
    }

    public void resetScore()
    {
        enemyCount = 0;
        coinCount = 0; 
    }

    public void increaseEnemy(int val = 1)
    {
        enemyCount += val;
        updateEnemyUI();

        // Any kill, even with val 0, ends the run-without-kill tracking.
        _setKilled();
    }

    private void updateEnemyUI()
    {
    }

    public void increaseCoin(int val = 1)
    {
        SoundManager.instance.playCoin();
        // Example: a combo bonus of 20 with a multiplier of 2 adds 40 coins.
        coinCount += val * _coinMultiple;
        updateCoinUI();
    }

    private void updateCoinUI()
    {
        txtCoin.text = coinCount.ToString();
    }
}
