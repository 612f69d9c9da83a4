/*
 * Runs one play session as a scene singleton: it spawns the player, starts the run shortly after
 * Start, and spawns bosses when the distance passed to setMeter reaches nextBossMeter. In campaign
 * mode a cloned StageSetting decides which bosses appear, all at once, and the game is won when
 * none are alive. In survival mode bosses cycle through BossPrefabs, the next one due 100 meters
 * after each kill. endGame and winGame switch to END once, then after a delay show the
 * share-to-continue offer, the mission panel or the score panel.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public enum GameState
	{
		IDLE,
		PLAYING,
		PAUSED,
		END
	}
    public GameObject[] BossPrefabs;
    public GameObject scorePanel;
    public GameObject missionPanel;
    public StageSetting[] stages;

    [HideInInspector]
    public bool isWin = false;

    public static GameManager instance = null;
    private StageSetting _stage;
    private bool _isFiringBoss = false;
    private int _bossIndex;
    private int _meter = 0;
    private bool _isShownCampaignBoss = false;
    public int nextBossMeter = 100;
    private bool _isSharedSave = false;
    public Player[] playerPrefabs;

    private GameState _gameState;

    /// <summary>
    /// The first instance is kept and later duplicates destroy their GameObject; the campaign stage
    /// is cloned with Instantiate, so dieABoss counts change the clone, not the array entry.
    /// </summary>
    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }else if(instance != this)
        {
            Destroy(gameObject);
        }

        if (Config.isCampaignMode())
        {
            _stage = Instantiate(stages[Config.currentStage]);
        }
    }

    public StageSetting getStageSetting()
    {
        return _stage;
    }

    public void setMeter(int m)
    {
        _meter = m;
        // _isFiringBoss blocks new bosses while one is active; with nextBossMeter 100, meter 100
        // spawns a boss and later meters do nothing until dieBoss clears the flag.
        if(!_isFiringBoss && m >= nextBossMeter)
        {
            showBoss();
        }
    }

    public bool isPlayingGame() {
        return (_gameState == GameState.PLAYING);
    }

    public void showBoss()
    {
        if (Config.isTutorial)
        {
            return;
        }

        _isFiringBoss = true;
        // Campaign bosses spawn as one group once per session; later calls still set the flag and
        // restart the boss music but spawn nothing.
        if (Config.isCampaignMode())
        {
            if (!_isShownCampaignBoss)
            {
                _isShownCampaignBoss = true;
                for (int i = 0; i < _stage.bossIndexes.Length; i++)
                {
                    Instantiate(BossPrefabs[_stage.bossIndexes[i]]);
                }
            }
        }
        else
        {
            // Survival wraps _bossIndex back to 0 after the last prefab, so with 3 prefabs the
            // order is 0, 1, 2, 0, and so on.
            Instantiate(BossPrefabs[_bossIndex]);
            _bossIndex++;
            if (_bossIndex >= BossPrefabs.Length)
            {
                _bossIndex = 0;
            }
        }

        SoundManager.instance.playBossMusic();
    }

    public int getBossIndex()
    {
        return _bossIndex;
    }

    public void dieBoss()
    {
        _isFiringBoss = false;
        if (Config.isCampaignMode())
        {
            _stage.dieABoss();
            
            if (_stage.getNumberOfBossAlive() == 0)
            {
                winGame();
            }
        }
        else
        {
            // The achievement gets _bossIndex as showBoss left it, already advanced past the boss
            // that was spawned.
            expandNextBossMeter();            
            MyGamePlayService.reportArchivement(_bossIndex);
        }
    }

    public void expandNextBossMeter()
    {
        // The next boss is due 100 meters past the distance at the kill: a kill at meter 340 sets
        // 440.
        nextBossMeter = _meter + 100;
    }

    // Use this for initialization
    void Start () {

        SoundManager.instance.playBackgroundMusic();
        Instantiate(playerPrefabs[0]);

        Config.autoNumber++;

        if (Config.isCampaignMode())
        {
            nextBossMeter = _stage.meterBossShow;
        }

        // The run starts 0.3 s later through Invoke by name; until then the state is the enum
        // default IDLE.
        Invoke("_startRun", 0.3f);
	}

    private void _startRun()
    {
        setGameState(GameState.PLAYING);
        Player.instance.isAutoRun = true;
    }

    public void endGame()
    {
        // This guard lets endGame or winGame run only once while in END; whichever reaches END
        // first decides the outcome.
        if (getGameState() == GameState.END) return;
        setGameState(GameState.END);

        Player.instance.showDead();

        // The save-me offer appears at most once per session, because prepareToSaveMe sets
        // _isSharedSave; the play count is not increased on that path.
        if (!_isSharedSave && ShareUI.isNeedToShow())
        {
            Invoke("prepareToSaveMe", 1f);
        }else
        if (MissionManager.getNumberOfAvailableMission() > 0)
        {
            Invoke("showMissionPanel", 2f);
            Config.increaseNoOfPlay();
        } else
        {
            delayShowScorePanel(2f);
            Config.increaseNoOfPlay();
        }
    }

    public void prepareToSaveMe()
    {
        _isSharedSave = true;
        SoundManager.instance.playTouch();
        GameCanvasHandler.instance.showSharePanel();
    }

    /// <summary>
    /// The player is restored and the state returns to PLAYING 0.2 s later, which lets a later
    /// death pass endGame's END guard again.
    /// </summary>
    public void processSaveMe()
    {
        Player.instance.restorePosition();
        PowerManager.instance.refill();

        Invoke("_startPlaying", 0.2f);
    }

    private void _startPlaying()
    {
        setGameState(GameManager.GameState.PLAYING);
    }

    public void winGame()
    {
        if (getGameState() == GameState.END) return;
        setGameState(GameState.END);

        Player.instance.StopMove();
        

        isWin = true;
        if (MissionManager.getNumberOfAvailableMission() > 0)
        {
            Invoke("showMissionPanel", 2f);
        } else
        {
            delayShowScorePanel(2f);
        }

        Config.increaseNoOfPlay();
        // Unlocks the stage after the current one.
        Config.maxStageAvailable = Config.currentStage + 1;
    }

    public void showMissionPanel()
    {
        SoundManager.instance.playCatchedDiamond();
        missionPanel.SetActive(true);
    }

    public void delayShowScorePanel(float t = 2f)
    {
        Invoke("showScorePanel", t);
    }

    public void showScorePanel()
    {
        ScoreManager.instance.calculateScore();

        SoundManager.instance.playTouch();
        scorePanel.SetActive(true);

        scorePanel.GetComponent<ScorePanelUI>().animateUpdateGUI();
        AccountManager.instance.autoUpdateToServer();
    }

    public void replay()
    {
        Config.loadScene("Game");
    }

    public GameState getGameState()
    {
        return _gameState;
    }

    public void setGameState(GameState gs)
    {
        _gameState = gs;
    }
}
