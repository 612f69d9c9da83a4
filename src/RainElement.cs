/*
 * Moves one rain streak left by a fixed step each frame and recycles it to a random spot on the
 * right once it passes x = -10.
 */
using UnityEngine;

public class RainElement : MonoBehaviour
{
    public float speedMin, speedMax;
    private float speed;
    private Vector3 v;

    // Start is called before the first frame update
    void Start()
    {
        // Speed is picked once from speedMin to speedMax and applied per frame, not per second.
        speed = Random.Range(speedMin, speedMax);
        randomPos();
        randomSize();
        v = new Vector3(speed, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position -= v;
        float minX = 0;
        if (transform.position.x < minX - 10)
        {
            randomPos();
        }
    }

    void randomPos()
    {
        float minX = 0;
        // Respawn band: x from 10 to 15, y from -5.5 to 5.5.
        transform.position = new Vector3(Random.Range(minX + 10, minX + 15), Random.Range(-5.5f, 5.5f), transform.position.z);
    }

    void randomSize()
    {
        float randomX = Random.Range(0.1f, 1.0f);
        float randomY = Random.Range(0.1f, 1.0f);

        transform.localScale = new Vector3(randomX, randomY, 1.0f);
    }
}
