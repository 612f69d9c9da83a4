/*
 * Holds one mission step's target count, rewards, ladder index, ready flag and progress text,
 * filled in by MissionManager.
 */
using UnityEngine;

public class MissionData {
    public int missionIndex, missionNumber, coinReward, shurikenReward;
	public bool isReady = false;
	public string progressString = "1/2";

	public MissionData(int _missionNum, int coin, int shuriken, int mIndex = 0)
	{
		missionNumber = _missionNum;
		coinReward = coin;
		shurikenReward = shuriken;
        missionIndex = mIndex;
	}	
}
