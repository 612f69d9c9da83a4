/*
 * Represents one background segment. It exposes the point where the next segment attaches and arms
 * its child trigger that asks for more background. Unless marked first, it places enemies at a
 * random subset of its spawn points.
 */
using UnityEngine;

public class PlatformBackground : MonoBehaviour {
	public Transform nextPoint;
	public GameObject needMoreBgObject;
	public Transform[] enemyPos;
	public bool isFirstBg = false;

	// Use this for initialization
	void Start () {
		// The managers call showIsFirst right after Instantiate, before Start runs, so the opening
		// segment gets no enemies.
		if (isFirstBg == false) {
			initEnemies ();
		}

		needMoreBgObject.SetActive (true);
	}

	public void showNotFirst(){
		if (isFirstBg == false) {
			return;
		}
		isFirstBg = false;
		needMoreBgObject.SetActive (true);
	}

	public void showIsFirst(){
		if (isFirstBg == true) {
			return;
		}
		isFirstBg = true;
	}

	public void initEnemies(){
		if (Config.isTutorial == true) {
			return;
		}

		// Four by default; campaign stages set their own count; otherwise boss index 5 gives 3 + 5
		// = 8, and any count is capped at enemyPos.Length.
		int numOfMonster = 4;
		if (Config.isCampaignMode ()) {
			numOfMonster = GameManager.instance.getStageSetting ().numberOfEnemiesPerPlatform;
		} else {
			var bossIndex = GameManager.instance.getBossIndex ();
			if (bossIndex >= 2) {
				numOfMonster = 3 + bossIndex;
			}
		}

		if (numOfMonster > enemyPos.Length)
			numOfMonster = enemyPos.Length;

		var positions = getEnemyPosList (numOfMonster);
		for (var i = 0; i < positions.Length; i ++) {			
			EnemyManager.instance.initEnemy (positions [i],this.gameObject);
		}
	}

	public Transform getNextPoint(){
		return nextPoint;
	}

	// random get enemy position list
	public Vector3[] getEnemyPosList(int numOfPos = 1)
	{
		Vector3[] retPos = new Vector3[numOfPos];

		int size = enemyPos.Length;
		int index = 0;

		// random array
		for (int i = 0; i < size; i++)
		{
			// Swaps each slot with a random slot, reordering enemyPos in place before the first
			// numOfPos entries are read.
			index = Random.Range(0, size);
			var temp = enemyPos[i];
			enemyPos[i] = enemyPos[index];
			enemyPos[index] = temp;
		}

		// get list
		for (int i = 0; i < numOfPos; i ++)
		{
			retPos[i] = enemyPos[i].position;
		}

		return retPos;
	}
}
