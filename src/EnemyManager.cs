/*
 * Singleton that spawns enemies. initEnemy creates a random archer or standing enemy at a
 * requested position for the caller. A repeating timer spawns flying enemies ahead of the player.
 * In campaign mode the allowed prefab indexes come from the current stage setting. Otherwise
 * choices are bounded by the boss index and the distance run.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour {

	public Enemy[] archerPrefabs;
	public Enemy[] standManPrefabs;
	public Enemy[] flyingPrefabs;
	private StageSetting _stage;
	private int[] _flyIndexes;
	private int[] _enemyArchers;
	private int[] _enemyStands;
	

	//singleton
	public static EnemyManager instance = null;

	void Awake () {
		if (instance == null)
			instance = this;
		//otherwise set the instance to be this created object
		else if (instance != this)
			Destroy (gameObject);
	}

	// Use this for initialization
	void Start () {
		// Campaign spawn timing comes from the stage. Other modes spawn a flying enemy every 3
		// seconds after a 3-second delay.
		if (Config.isCampaignMode ()) {

			_stage = GameManager.instance.getStageSetting ();

			_flyIndexes = _stage.flyEnemyIndexes;
			_enemyArchers = _stage.enemyArcherIndexes;
			_enemyStands = _stage.enemyStandIndexes;

			InvokeRepeating("_autoGenerateFlyingEnemy", _stage.startFlyEnemy, _stage.repeatFlyEnemy);
		} else {
			InvokeRepeating ("_autoGenerateFlyingEnemy", 3f, 3f);
		}
	}

	public Enemy initEnemy(Vector3 pos, GameObject parentObject = null) {
		Enemy obj;

		// The integer Random.Range excludes its upper bound. With boss index 1 the cap is 2, so
		// index 0 or 1 is picked. The same index is used for the standing-enemy array.
		int maxIndex = Random.Range (0, this.getMaxEnemyIndex());
		
		// 0 or 1, so archers and standing enemies are equally likely.
		int archerType = Random.Range (0, 2);
		int idx = 0;

		//random archer/standman
		if (archerType == 0) {
			
			if (Config.isCampaignMode ()) {
				// A stage listing a single index skips the random pick. An empty list would fail
				// on element 0.
				if (_enemyArchers.Length <= 1) {
					obj = Instantiate (archerPrefabs [_enemyArchers[0]], pos, Quaternion.identity);
				} else {
					idx = Random.Range (0, _enemyArchers.Length);
					obj = Instantiate (archerPrefabs [_enemyArchers[idx]], pos, Quaternion.identity);
				}
			} else {
				obj = Instantiate (archerPrefabs [maxIndex], pos, Quaternion.identity);
			}

		} else {
			if (Config.isCampaignMode ()) {
				if (_enemyStands.Length <= 1) {
					obj = Instantiate (standManPrefabs [_enemyStands[0]], pos, Quaternion.identity);
				} else {
					idx = Random.Range(0, _enemyStands.Length);
					obj = Instantiate (standManPrefabs [_enemyStands[idx]], pos, Quaternion.identity);
				}
			}else {
				obj = Instantiate (standManPrefabs [maxIndex], pos, Quaternion.identity);
			}

		}

		if (parentObject != null)
			obj.gameObject.transform.SetParent (parentObject.transform);
		
		return obj;
	}

	public int getMaxEnemyIndex() {

		int maxIndex = GameManager.instance.getBossIndex ();
		// The cap is never above archerPrefabs.Length. For example, boss index 5 with 3 archer
		// prefabs gives 3.
		int index = maxIndex + 1;
		if (index > archerPrefabs.Length)
			index = archerPrefabs.Length;
		
		return index;
	}

	private void _autoGenerateFlyingEnemy() {
		if (GameManager.instance.isPlayingGame () && !Config.isTutorial) {

			if (Config.isCampaignMode ()) {

				int idx = Random.Range (0, _flyIndexes.Length);
				_initFlyEnemyByIndex (_flyIndexes[idx]);

			} else {

				// One enemy of index 0 always spawns. Past 700 meters one more spawns, and past
				// 1500 a third.
				_initFlyEnemy (0);
				int distance = ScoreManager.instance.getMeterRun ();
				//intro second off fly
				if (distance > 700)
					_initFlyEnemy (1);

				if (distance > 1500)
					_initFlyEnemy (1);
				
			}
		}
	}

	private void _initFlyEnemy(int maxIndex = 0) {
		int idx = 0;
		if (maxIndex > 0) {
			// Random.Range(0, 2) yields index 0 or 1.
			idx = Random.Range (0, maxIndex + 1);
		}

		_initFlyEnemyByIndex (idx);
	}

	private void _initFlyEnemyByIndex(int fIndex) {
		Vector3 pos = Player.instance.gameObject.transform.position;
		// Spawns 20–30 units ahead of the player at a height from -2 to 4.
		Instantiate (flyingPrefabs[fIndex], new Vector3(Random.Range (pos.x + 20f, pos.x + 30f), Random.Range(-2f, 4f), pos.z), Quaternion.identity);
	}
}
