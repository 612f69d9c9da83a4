/*
 * Tutorial version of the background run. It sets the tutorial flag so segments skip enemies and
 * starts from a segment already assigned to savedBgs[0] instead of spawning one. At each request
 * it appends a random prefab, keeping only the two newest segments.
 */
using UnityEngine;

public class PlatformManagerTut : MonoBehaviour {
    public static PlatformManagerTut instance = null;
    Transform _nextPoint;
    public GameObject[] platformBackgroundPrefabs;
    public GameObject[] savedBgs;  
  
    // Use this for initialization
    void Awake () {

        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy (this.gameObject);
        }

        // Set in Awake so it holds before any segment's Start calls initEnemies.
        Config.isTutorial = true;
    }
    void Start () {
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
        var platformRandomRange = Random.Range (0, platformBackgroundPrefabs.Length);
        GameObject newBg = Instantiate(
            platformBackgroundPrefabs[platformRandomRange], 
            _nextPoint.position, 
            Quaternion.identity);
        var newBgScript = newBg.GetComponent<PlatformBackground>();
        newBgScript.showNotFirst ();

        _nextPoint = newBgScript.getNextPoint ();

        // As in PlatformManager, savedBgs needs two slots, and the oldest segment is destroyed
        // once a third exists.
        if (savedBgs [1] == null) {
            savedBgs [1] = newBg;
        } else {
            Destroy (savedBgs [0]);
            savedBgs [0] = savedBgs [1];
            savedBgs [1] = newBg;
        }
    }
}
