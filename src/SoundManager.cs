/*
 * Plays all game audio through a static instance. Awake adds one looping music source at half
 * volume and a pool of five effect sources, and reads the on/off flags from PlayerPrefs. Most
 * effects go through _playSFX, which gives each new effect the next source in the pool so it does
 * not stop the previous one. Walking, fire, explosion and flying boss sounds use their own
 * inspector-assigned sources. The flags are checked before playing and are saved as 1 or 0 by
 * setSoundOn and setMusicOn.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;

    public AudioClip swordAttack1;
    public AudioClip jump;
    public AudioClip landSound;
    public AudioClip dartLevel0;
    public AudioClip dartLevel1;
    public AudioClip dartLevel2;
    public AudioClip floodAttack;
    public AudioClip floodAttackBoss;
    public AudioClip arrowHit;
    public AudioClip arrow;
    public AudioClip metalHit;
    public AudioClip heroHu;
    public AudioClip catchDiamond;
    public AudioClip touchSound;
    public AudioClip coinSound;
    public AudioClip[] enemyDies;
    public AudioClip heroDie;
    public AudioClip dragonRecall;


    /// <summary>
    /// Advanced before each use, so it cycles 1, 2, 0 and enemyDies needs at least three clips.
    /// </summary>
    private int _enemyDieIndex;

    public AudioClip[] bgMusics;
    public AudioClip[] bgBosses;
    public AudioClip startGameSound;
    public AudioSource soundStepSource;
    public AudioSource lightFireSource;
    public AudioSource explosionSound;
    public AudioSource flyBossSound;
    private AudioSource _musicAudio;
    /// <summary>
    /// Shared by both _playSFX overloads to pick the next pooled source.
    /// </summary>
    private int _soundIndex = 0;
    private bool _isSound = true;
    private bool _isMusic = true;
    private AudioSource[] _soundFx = new AudioSource[5];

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

        _musicAudio = gameObject.AddComponent<AudioSource>();
        _musicAudio.loop = true;
        _musicAudio.volume = 0.5F;

        _soundFx[0] = gameObject.AddComponent<AudioSource>();
        _soundFx[1] = gameObject.AddComponent<AudioSource>();
        _soundFx[2] = gameObject.AddComponent<AudioSource>();
        _soundFx[3] = gameObject.AddComponent<AudioSource>();
        _soundFx[4] = gameObject.AddComponent<AudioSource>();

        _isMusic = isMusicOn();
        _isSound = isSoundOn();
    }

    // Use this for initialization
    void Start()
    {

    }

    public bool isSoundOn()
    {
        // A missing key reads as 1, so sound starts on for a new install.
        int isOn = PlayerPrefs.GetInt("is_sound_on", 1);
        return isOn == 1;
    }

    public bool isMusicOn()
    {
        int isOn = PlayerPrefs.GetInt("is_music_on", 1);
        return isOn == 1;
    }

    public void setSoundOn(bool val)
    {
        _isSound = val;
        int isOn = 0;
        if (_isSound)
        {
            isOn = 1;
        }
        PlayerPrefs.SetInt("is_sound_on", isOn);
    }

    public void setMusicOn(bool val)
    {
        _isMusic = val;
        int isOn = 0;
        if (_isMusic)
        {
            isOn = 1;
            // Turning music back on always starts bgMusics[0], whichever track was playing before.
            playBackgroundMusic();
        }
        else
        {
            _stopMusic();
        }
        PlayerPrefs.SetInt("is_music_on", isOn);
    }

    private void _playSFX(AudioClip auc)
    {
        if (_isSound)
        {
            _soundFx[_soundIndex].clip = auc;
            _soundFx[_soundIndex].Play();
        } 

        // The index advances even when sound is off, so the rotation continues regardless of the
        // flag.
        _soundIndex++;

        if (_soundIndex > 4)
        {
            _soundIndex = 0;
        }
    }

    private void _playSFX(AudioClip auc, float vol)
    {
        if (_isSound)
        {
            // PlayOneShot layers the clip on the source without replacing its assigned clip.
            _soundFx[_soundIndex].PlayOneShot(auc, vol);
        } 

        _soundIndex++;

        // This overload shares _soundIndex with the other one but wraps after 2, so once it wraps,
        // successive calls use only the first three sources.
        if (_soundIndex > 2)
        {
            _soundIndex = 0;
        }
    }

    private void _playMusic(AudioClip auc)
    {
        // Stopping first means a track switch restarts from the beginning. With music off, nothing
        // plays and the clip stays unchanged.
        _stopMusic();

        if (_isMusic)
        {
            _musicAudio.clip = auc;

            if (_musicAudio.isPlaying)
            {
                return;
            }

            _musicAudio.Play();
        } 
    }

    private void _stopMusic()
    {
        if (_musicAudio.isPlaying)
        {
            _musicAudio.Stop();
        }
    }

    public void playSwordAttack()
    {
        _playSFX(swordAttack1);
    }

    public void playJump()
    {
        _playSFX(jump);
    }

    public void playFloodAttack()
    {
        _playSFX(floodAttack);
    }

    public void playDragonRecall()
    {
        _playSFX(dragonRecall);
    }

    public void playFloodAttackBoss()
    {
        _playSFX(floodAttackBoss);
    }

    public void playWalk()
    {
        // Starts only if the step sound is not already playing, so calling this every frame does
        // not restart it.
        if (!soundStepSource.isPlaying && _isSound)
        {
            soundStepSource.Play();
        }
    }

    public void playFireLight()
    {
        if (_isSound)
        {
            lightFireSource.Play();
        }
    }

    public void playFlyBossSound()
    {
        if (_isSound && !flyBossSound.isPlaying)
        {
            flyBossSound.Play();
        }
    }

    public void playExplosion()
    {
        if (_isSound)
        {
            explosionSound.Play();
        }
    }

    public void playLand()
    {
        _playSFX(landSound);
    }

    public void playDart(int level = 0)
    {
        if (level == 0)
        {
            _playSFX(dartLevel0);
        }
        else if (level == 1)
        {
            _playSFX(dartLevel1);
        }
        else
        {
            _playSFX(dartLevel2);
        }
    }

    public void playArrow()
    {
        _playSFX(arrow);
    }

    public void playArrowHit()
    {
        _playSFX(arrowHit);
    }

    public void playMetalHit()
    {
        _playSFX(metalHit);
    }

    public void playEnemyDie()
    {
        _enemyDieIndex++;

        if (_enemyDieIndex > 2)
        {
            _enemyDieIndex = 0;
        }

        _playSFX(enemyDies[_enemyDieIndex]);
    }

    public void playHeroHu()
    {
        _playSFX(heroHu);
    }

    public void playStartGame()
    {
        _playSFX(startGameSound);
        // Title music (bgMusics[1]) starts 3 seconds later by invoking the method by name.
        Invoke("playTitleMusic", 3f);
    }

    public void playCatchedDiamond()
    {
        _playSFX(catchDiamond);
    }

    public void playTouch()
    {
        _playSFX(touchSound);
    }

    public void playCoin()
    {
        _playSFX(coinSound);
    }

    public void playHeroDie()
    {
        _playSFX(heroDie);
    }

    public void playTitleMusic()
    {
        _playMusic(bgMusics[1]);
    }

    public void playBackgroundMusic()
    {
        _playMusic(bgMusics[0]);
    }

    public void playBossMusic()
    {
        _playMusic(bgBosses[0]);
    }

    public void stopBackgroundMusic()
    {
        _stopMusic();
    }
}
