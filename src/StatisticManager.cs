/*
 * Exposes lifetime play statistics as static properties that read and write PlayerPrefs directly,
 * so no state lives on the component and every access goes to persistent storage. Each key reads
 * as 0 when absent. Every setter overwrites the stored value except runWithoutKill, which keeps
 * only the largest value.
 */
using UnityEngine;

public class StatisticManager : MonoBehaviour
{
    public static int numOfJump
    {
        get
        {
            return PlayerPrefs.GetInt("num_of_jump", 0);
        }

        set
        {
            // The setter stores the value as given, so an increment such as numOfJump += 1 does a
            // GetInt followed by a SetInt.
            PlayerPrefs.SetInt("num_of_jump", value);
        }
    }

    public static int numOfJumpApex
    {
        get
        {
            return PlayerPrefs.GetInt("num_of_jumpapex", 0);
        }

        set
        {
            PlayerPrefs.SetInt("num_of_jumpapex", value);
        }
    }

    public static int numOfShurikenFire
    {
        get
        {
            return PlayerPrefs.GetInt("num_of_shurikenf", 0);
        }

        set
        {
            PlayerPrefs.SetInt("num_of_shurikenf", value);
        }
    }

    public static int numOfSword
    {
        get
        {
            return PlayerPrefs.GetInt("num_of_sword", 0);
        }

        set
        {
            PlayerPrefs.SetInt("num_of_sword", value);
        }
    }

    public static int numOfSkill1
    {
        get
        {
            return PlayerPrefs.GetInt("num_of_skill1", 0);
        }

        set
        {
            PlayerPrefs.SetInt("num_of_skill1", value);
        }
    }

    public static int numOfSkill2
    {
        get
        {
            return PlayerPrefs.GetInt("num_of_skill2", 0);
        }

        set
        {
            PlayerPrefs.SetInt("num_of_skill2", value);
        }
    }

    public static int numOfSkill3
    {
        get
        {
            return PlayerPrefs.GetInt("num_of_skill3", 0);
        }

        set
        {
            PlayerPrefs.SetInt("num_of_skill3", value);
        }
    }

    public static int numOfKill
    {
        get
        {
            return PlayerPrefs.GetInt("num_of_kill", 0);
        }

        set
        {
            PlayerPrefs.SetInt("num_of_kill", value);
        }
    }

    public static int numOfBoss
    {
        get
        {
            return PlayerPrefs.GetInt("num_of_boss", 0);
        }

        set
        {
            PlayerPrefs.SetInt("num_of_boss", value);
        }
    }

    public static int runWithoutKill
    {
        get
        {
            return PlayerPrefs.GetInt("run_without_kill", 0);
        }

        set
        {
            // Keeps the maximum: with 120 stored, setting 90 leaves 120 and setting 150 stores
            // 150. ScoreManager writes this every half second during a run, so only new records
            // are saved.
            if (value > PlayerPrefs.GetInt("run_without_kill", 0))
            {
                PlayerPrefs.SetInt("run_without_kill", value);
            }
        }
    }
}
