/*
 * Holds one lane's spawn schedule and traffic speed for RacingScreenController, which reads and
 * advances the timing fields each frame.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public Vector3 Position { get { return transform.position; } }

    public float nextSpawnInterval;
    public float nextSpawnTime = float.MaxValue;
    public float SpawnTimeout
    {
        get { return spawnTimeout; }
        // Assigning a timeout restarts the schedule: the next period boundary is one timeout from
        // now and no spawn is pending.
        set
        {
            spawnTimeout = value;
            nextSpawnInterval = Time.time + spawnTimeout;
            nextSpawnTime = float.MaxValue;
        }
    }
    public float spawnDispersion;

    public float nextCoinInterval;
    public float nextCoinTime = float.MaxValue;
    public float CoinTimeout
    {
        get { return coinTimeout; }
        set
        {
            coinTimeout = value;
            nextCoinInterval = Time.time + coinTimeout;
            nextCoinTime = float.MaxValue;
        }
    }
    public float coinDispersion;

    public float baseSpeed;
    public float speedDispersion;
    public float GetSpeed()
    {
        float speed = 0;
        // Returns a speed spread evenly over baseSpeed × (1 ± speedDispersion), negated so
        // vehicles move toward lower y; baseSpeed 0.1 with dispersion 0.2 yields between -0.08 and
        // -0.12.
        speed = baseSpeed * (1 + UnityEngine.Random.value * speedDispersion * 2 - speedDispersion);
        return -speed;
    }

    private float spawnTimeout;
    private float coinTimeout;
}
