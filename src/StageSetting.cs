/*
 * Holds inspector-set stage parameters for spawning. It counts living bosses, starting from the
 * number of boss indexes and decreasing by one on each dieABoss call.
 */
using UnityEngine;

public class StageSetting : MonoBehaviour
{
    public int[] bossIndexes;
    public int[] platformIndexes;
	public int[] flyEnemyIndexes;
    public float startFlyEnemy = 3F;
	public float repeatFlyEnemy = 3F;
	public int numberOfEnemiesPerPlatform = 4;
	public int meterBossShow = 100;
    public int backgroundIndex;
    public int[] enemyArcherIndexes;
    public int[] enemyStandIndexes;

    private int _numOfBossAlive = 0;

    void Start()
    {
        _numOfBossAlive = bossIndexes.Length;
    }

    public int getNumberOfBossAlive()
    {
        return _numOfBossAlive;
    }

    public void dieABoss()
    {
        _numOfBossAlive--;
    }
}
