/*
 * Spawns a rain prefab every 0.4 s until the count passes maxRain.
 */
using UnityEngine;

public class RainingBackground : MonoBehaviour
{
    public GameObject rainPrefab;
    private int rainIndex = 0;
    public int maxRain = 20;

    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("generateRain", 0.0f, 0.4f);
    }

    void generateRain()
    {
        // Using <= lets maxRain + 1 instances spawn (21 with the default 20) before the repeat is
        // cancelled.
        if (rainIndex <= maxRain) {
            Instantiate(rainPrefab);

            rainIndex++;
        } else
        {
            CancelInvoke("generateRain");
        }
    }
}
