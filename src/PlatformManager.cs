/*
 * Builds an endless run of background segments. Start places the first one: a stage-chosen prefab
 * at a fixed spot in campaign mode, otherwise a starter prefab cycling with the play count. Each
 * showMoreBackground call then spawns a random prefab at the previous segment's next point. Only
 * the two newest segments stay in savedBgs; older ones are destroyed.
 */
using UnityEngine;

public class PlatformManager : MonoBehaviour {
    public static PlatformManager instance = null;
	Transform _nextPoint;
	public GameObject[] platformBackgroundPrefabs;
	public GameObject[] savedBgs;
    public GameObject[] starterPlatformPrefabs; 

	private int[] _bgList;
	// Use this for initialization
	void Awake () {

		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (this.gameObject);
		}

		// Cleared here so segments place enemies, unlike under the tutorial manager.
		Config.isTutorial = false;
	}
	void Start () {
		GameObject firstBg;
        int numOfStarterPlatform = starterPlatformPrefabs.Length;
		if (Config.isCampaignMode ()) {
			_bgList = GameManager.instance.getStageSetting ().platformIndexes;

			Vector3 pos = new Vector3 (-7.8f, -4.76f, 0);
			firstBg = Instantiate (platformBackgroundPrefabs [_bgList [0]], 
				pos, 
				Quaternion.identity);
		} else {
            // For example, with 3 starter prefabs and 7 plays, 7 % 3 picks index 1.
            firstBg = Instantiate(starterPlatformPrefabs[Config.getNumOfPlay() % numOfStarterPlatform]);
        }
		savedBgs [0] = firstBg;

		savedBgs [0].GetComponent<PlatformBackground>().showIsFirst();
		_nextPoint = savedBgs[0].GetComponent<PlatformBackground>().getNextPoint();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void showMoreBackground(){
		_initAPlatformBackground ();
    }
	void _initAPlatformBackground(){
		int choosenIndex;
		if (Config.isCampaignMode ()) {
			int count = Random.Range (0, _bgList.Length);
			choosenIndex = _bgList [count];
		} else {
			choosenIndex = Random.Range (0, platformBackgroundPrefabs.Length);
		}

		GameObject newBg = Instantiate(
			platformBackgroundPrefabs[choosenIndex], 
			_nextPoint.position, 
			Quaternion.identity);
		var newBgScript = newBg.GetComponent<PlatformBackground>();
		newBgScript.showNotFirst ();

		_nextPoint = newBgScript.getNextPoint ();

		// savedBgs needs two slots: the first new segment fills slot 1, and each later one
		// destroys slot 0 and shifts.
		if (savedBgs [1] == null) {
			savedBgs [1] = newBg;
		} else {
			Destroy (savedBgs [0]);
			savedBgs [0] = savedBgs [1];
			savedBgs [1] = newBg;
		}
	}
}
