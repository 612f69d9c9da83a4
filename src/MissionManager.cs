/*
 * Runs four mission ladders: jumps, bosses, kills and the runWithoutKill figure. Each ladder is a
 * set of parallel arrays of targets and rewards, walked by an index saved in PlayerPrefs and
 * compared with a counter in StatisticManager. For each ladder, get builds a MissionData for the
 * current step or returns null once the index passes the last target. check reports whether the
 * counter has reached that target, and claim advances the index and the shared claimed count. The
 * claim methods do not test readiness themselves, and none of these methods resets a counter.
 */
using UnityEngine;

public class MissionManager : MonoBehaviour {

	/// <summary>
	/// Jump targets; the entry at the same position in the two reward arrays below is that step's
	/// coin and shuriken pay, so those arrays must be at least as long as this one.
	/// </summary>
	public static int[] jumpMissions = new int[]{100, 200, 500, 800,1200, 1500, 2000, 2500, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000};
	public static int[] jumpRewardCoins = new int[]{100, 150, 200, 250, 250, 300, 300, 400, 400, 500, 500, 600, 600, 700, 800, 1000};
	public static int[] jumpRewardShurikens = new int[]{100, 100, 150, 150, 200, 200, 250, 250, 300, 300, 400, 400, 500, 500, 700, 700};

	/// <summary>
	/// Parallel like the jump arrays: step index 2, for example, needs 5 bosses and pays 400 coins
	/// and 150 shurikens.
	/// </summary>
	public static int[] bossMissions = new int[]{1, 3, 5, 7, 9, 11, 15, 18, 22, 26, 30, 35, 40, 45, 50, 55};
	public static int[] bossRewardCoins = new int[]{200, 300, 400, 400, 500, 500, 600, 600, 700, 700, 800, 800, 900, 900, 1000, 1000};
	public static int[] bossRewardShurikens = new int[]{100, 120, 150, 200, 250, 280, 300, 350, 350, 400, 400, 450, 450, 500, 500, 600};

	/// <summary>
	/// This ladder has 10 steps, against 16 in each of the others.
	/// </summary>
	public static int[] runWithoutKillMissions = new int[]{ 100, 200, 400, 600, 1000, 1500, 1800, 2000, 2500, 3000};
	public static int[] runWithoutKillRewardCoins = new int[]{100, 200, 300, 400, 500, 600, 700, 800, 900, 1000};
	public static int[] runWithoutKillRewardShurikens = new int[]{50, 100, 150, 200, 250, 300, 400, 400, 500, 500};

	public static int[] killMissions = new int[]{50, 100, 150, 200, 300, 400, 500, 600, 700, 800, 1000, 1200, 1400, 1600, 1800, 2000};
	public static int[] killRewardCoins = new int[]{200, 300, 350, 400, 400, 500, 600, 600, 800, 1000, 1000, 1000, 1000, 1000, 1000, 1000};
	public static int[] killRewardShurikens = new int[]{50, 100, 100, 150, 200, 300, 400, 400, 500, 500, 500, 500, 500, 500, 500, 500};

	/// <summary>
	/// Matches the total step count across the four ladders, 16 + 16 + 10 + 16 = 58.
	/// </summary>
	public static int maxNumMission = 58;

    // save number of claimed mission
    public static int numOfMission {
        // Stored in PlayerPrefs with default 0; each claim method adds one and nothing here lowers
        // it.
        get {
            return PlayerPrefs.GetInt("num_of_mission", 0);
        }
        set {
            PlayerPrefs.SetInt("num_of_mission", value);
        }
    }

	//Jump mission
	public static int jumpMissionIndex{
		// Runs from 0 before any claim up to jumpMissions.Length after the last; every read and
		// write goes straight to PlayerPrefs, so "+= 1" is a read followed by a write.
		get{
			return PlayerPrefs.GetInt ("mission_jump_index", 0);
		}
		set {
			PlayerPrefs.SetInt ("mission_jump_index", value);
		}
	}

	/// <summary>
	/// Progress text is not clamped: with 250 jumps at index 1 it reads "250/200" and isReady is
	/// true.
	/// </summary>
	public static MissionData getJumpMission(){
		if (jumpMissionIndex < jumpMissions.Length) {
			// The zero constructor values are all overwritten below.
			MissionData data = new MissionData(0, 0, 0);
			data.missionNumber = jumpMissions [jumpMissionIndex];
			data.progressString = StatisticManager.numOfJump+"/"+jumpMissions [jumpMissionIndex];
			data.coinReward = jumpRewardCoins [jumpMissionIndex];
			data.shurikenReward = jumpRewardShurikens [jumpMissionIndex];
            data.missionIndex = jumpMissionIndex;
			data.isReady = checkJumpMission ();
			return data;
		}
		return null;
	}

	public static bool checkJumpMission(){
        // if all missons were completed
        if (jumpMissionIndex > (jumpMissions.Length - 1))
        {
            return false;
        }

		// The counter is cumulative, so 600 jumps makes the 100, 200 and 500 steps ready one after
		// another as each is claimed.
		if (StatisticManager.numOfJump >= jumpMissions [jumpMissionIndex]) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Neither readiness nor the upper bound is checked; past the last step get returns null and
	/// check returns false.
	/// </summary>
	public static void claimJumpMission(){
		jumpMissionIndex += 1;

        numOfMission += 1;
	}

    
	//Boss mission
	public static int bossMissionIndex{
		get{
			return PlayerPrefs.GetInt ("mission_boss_index", 0);
		}
		set {
			PlayerPrefs.SetInt ("mission_boss_index", value);
		}
	}
		
	public static MissionData getBossMission(){
		if (bossMissionIndex < bossMissions.Length) {
			// Here the constructor takes target, rewards and index directly.
			MissionData data = new MissionData (bossMissions [bossMissionIndex], bossRewardCoins [bossMissionIndex], bossRewardShurikens [bossMissionIndex],bossMissionIndex);
			if (data != null) {
				data.isReady = checkBossMission();
				data.progressString = StatisticManager.numOfBoss+"/"+bossMissions [bossMissionIndex];
			}
			return data;
		}
		return null;
	}

	public static bool checkBossMission(){
        // if all missons were completed
        if (bossMissionIndex > (bossMissions.Length - 1))
        {
            return false;
        }

		// Same rule as the jump ladder, compared against the boss counter.
		if (StatisticManager.numOfBoss >= bossMissions [bossMissionIndex]) {
			return true;
		}
		return false;
	}

	public static void claimBossMission(){
        bossMissionIndex += 1;

        numOfMission += 1;
    }

    //Kill enemy mission
    public static int killMissionIndex
    {
        get
        {
            return PlayerPrefs.GetInt("mission_kill_index", 0);
        }
        set
        {
            PlayerPrefs.SetInt("mission_kill_index", value);
        }
    }

    /// <summary>
    /// Same steps as getJumpMission, read from the kill arrays and StatisticManager.numOfKill.
    /// </summary>
    public static MissionData getKillMission()
    {
        if (killMissionIndex < killMissions.Length)
        {
            MissionData data = new MissionData(0, 0, 0);
            data.missionNumber = killMissions[killMissionIndex];
            data.progressString = StatisticManager.numOfKill + "/" + killMissions[killMissionIndex];
            data.coinReward = killRewardCoins[killMissionIndex];
            data.shurikenReward = killRewardShurikens[killMissionIndex];
            data.missionIndex = killMissionIndex;
            data.isReady = checkKillMission();
            return data;
        }
        return null;
    }

    public static bool checkKillMission()
    {
        // if all missons were completed
        if (killMissionIndex > (killMissions.Length - 1))
        {
            return false;
        }

        if (StatisticManager.numOfKill >= killMissions[killMissionIndex])
        {
            return true;
        }
        return false;
    }

    public static void claimKillMission()
    {
        killMissionIndex += 1;
        numOfMission += 1;
    }

    //Run without killing a monster mission
    public static int runNoKillMissionIndex
    {
        get
        {
            return PlayerPrefs.GetInt("mission_runnokill_index", 0);
        }
        set
        {
            PlayerPrefs.SetInt("mission_runnokill_index", value);
        }
    }

    /// <summary>
    /// Same steps again, using the 10-entry run-without-kill arrays and
    /// StatisticManager.runWithoutKill.
    /// </summary>
    public static MissionData getRunNoKillMission()
    {
        if (runNoKillMissionIndex < runWithoutKillMissions.Length)
        {
            MissionData data = new MissionData(0, 0, 0);
            data.missionNumber = runWithoutKillMissions[runNoKillMissionIndex];
            data.progressString = StatisticManager.runWithoutKill + "/" + runWithoutKillMissions[runNoKillMissionIndex];
            data.coinReward = runWithoutKillRewardCoins[runNoKillMissionIndex];
            data.shurikenReward = runWithoutKillRewardShurikens[runNoKillMissionIndex];
            data.missionIndex = runNoKillMissionIndex;
            data.isReady = checkRunNoKillMission();
            return data;
        }
        return null;
    }

    public static bool checkRunNoKillMission()
    {
        // if all missons were completed
        if (runNoKillMissionIndex > (runWithoutKillMissions.Length - 1))
        {
            return false;
        }

        if (StatisticManager.runWithoutKill >= runWithoutKillMissions[runNoKillMissionIndex])
        {
            return true;
        }
        return false;
    }

    public static void claimRunNoKillMission()
    {
        runNoKillMissionIndex += 1;
        numOfMission += 1;
    }

    //count and return the number of available mission
    public static int getNumberOfAvailableMission()
    {
        // Each ladder adds at most one even if its counter would cover several steps, so the
        // result is 0 to 4; for example one ready boss step and one ready kill step give 2.
        int ret = 0;
        ret += MissionManager.checkRunNoKillMission() == true ? 1 : 0;
        ret += MissionManager.checkKillMission()== true ? 1 : 0;
        ret += MissionManager.checkBossMission()== true ? 1 : 0;
        ret += MissionManager.checkJumpMission()== true ? 1 : 0;

        return ret;
    }
}
