/*
 * Runs one race level. Each frame it passes the player's speed to the road, vehicles and coins,
 * spawns traffic and coins from three lane spawn points on timed schedules, moves the finish line
 * and checks the level clock. A level runs for levelDuration seconds, then a bonus phase of
 * bonusDuration seconds with no new vehicles. It then ends by banking the score and raising
 * levelFinished. A crash reported by the player stops the level and raises gameOver instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Racing
{
    public class RacingScreenController : MonoBehaviour
    {
        public Action gameOver;
        public Action levelFinished;

        public GameObject vehiclePrefab;
        public GameObject coinPrefab;
        public List<CycledRoad> roadElements;

        public Transform finishLine;
        public Player player;
        public Swipe swipe;

        public List<SpawnPoint> spawnPoints;
        private List<Vehicle> vehicles = new List<Vehicle>();
        private List<Coin> coins = new List<Coin>();

        public List<Difficulty> difficulties;
        public int score;

        private float levelStartTime;
        /// <summary>
        /// Index into difficulties; RestartLevel keeps it and NextLevel raises it, so it carries
        /// over from level to level.
        /// </summary>
        private int difficultyIndex;
        /// <summary>
        /// False after a crash or a finished level; it blocks coin pickups and the level-finish
        /// checks until a restart.
        /// </summary>
        private bool gameStarted;
        private bool bonusStarted;

        private void Start()
        {
            RestartLevel();

            player.carCollision += OnCarCollision;
            player.coinPickup += OnCoinPickup;
        }

        private void Update()
        {
            UpdateSpeed();

            if (!bonusStarted)
                UpdateVehicles();

            UpdateCoins();
            CheckLevelTime();
        }

        public void RestartLevel()
        {
            bonusStarted = false;
            gameStarted = true;

            levelStartTime = Time.time;
            score = 0;
            SetDifficulty(difficulties[difficultyIndex]);
            player.Restore();

            while (vehicles.Count > 0)
            {
                Destroy(vehicles[0].gameObject);
                vehicles.RemoveAt(0);
            }

            while (coins.Count > 0)
            {
                Destroy(coins[0].gameObject);
                coins.RemoveAt(0);
            }
        }

        /// <summary>
        /// Starts the following level; unlike RestartLevel it leaves existing coins in place, while
        /// vehicles were already destroyed when the previous level finished.
        /// </summary>
        public void NextLevel()
        {
            bonusStarted = false;
            gameStarted = true;

            levelStartTime = Time.time;
            score = 0;

            // Clamped so that the last difficulty repeats once reached; with three entries, index
            // 2 stays 2.
            difficultyIndex = Mathf.Clamp(difficultyIndex + 1, 0, difficulties.Count - 1);
            SetDifficulty(difficulties[difficultyIndex]);
            player.Restore();
        }

        private void OnCoinPickup(Coin coin)
        {
            if (!gameStarted)
                return;

            coins.Remove(coin);
            Destroy(coin.gameObject);
            // Each coin adds 10, so five coins give a score of 50.
            score += 10;
        }

        private void OnCarCollision()
        {
            gameStarted = false;
            if (gameOver != null)
                gameOver();
        }

        private void UpdateSpeed()
        {
            var speed = player.Speed;

            for (int i = 0; i < roadElements.Count; i++)
            {
                roadElements[i].speed = -speed;
            }

            for (int i = 0; i < vehicles.Count; i++)
            {
                vehicles[i].roadSpeed = -speed;
                var position = vehicles[i].transform.position;
                // Objects below y = -15 are destroyed; i is decremented so the element shifted
                // into slot i is not skipped.
                if (position.y < -15)
                {
                    Destroy(vehicles[i].gameObject);
                    vehicles.RemoveAt(i);
                    i--;
                }
            }

            for (int i = 0; i < coins.Count; i++)
            {
                coins[i].roadSpeed = -speed;
                var position = coins[i].transform.position;
                if (position.y < -15)
                {
                    Destroy(coins[i].gameObject);
                    coins.RemoveAt(i);
                    i--;
                }
            }
        }

        private void UpdateVehicles()
        {
            for (int i = 0; i < spawnPoints.Count; i++)
            {
                var spawn = spawnPoints[i];

                // Each spawn point has a period of SpawnTimeout seconds. When a period boundary
                // passes, one spawn is scheduled at a random time within the next period and the
                // boundary moves on. For example, timeout 2, dispersion 0.5, boundary 10 and
                // Random.value 0.4 give nextSpawnTime 10 + 2 × 0.8 = 11.6 and a new boundary of
                // 12. Setting float.MaxValue after spawning limits each period to one vehicle.
                if (Time.time > spawn.nextSpawnInterval)
                {
                    spawn.nextSpawnTime = spawn.nextSpawnInterval + spawn.SpawnTimeout * (1 - UnityEngine.Random.value * spawn.spawnDispersion);
                    spawn.nextSpawnInterval += spawn.SpawnTimeout;
                }

                if (Time.time > spawn.nextSpawnTime)
                {
                    spawn.nextSpawnTime = float.MaxValue;
                    var vehicleInstance = Instantiate(vehiclePrefab, spawn.transform, false);
                    Vehicle vehicle = vehicleInstance.GetComponent<Vehicle>();
                    vehicle.speed = spawn.GetSpeed();
                    vehicles.Add(vehicle);
                }
            }
        }

        private void UpdateCoins()
        {
            for (int i = 0; i < spawnPoints.Count; i++)
            {
                var spawn = spawnPoints[i];

                // Coins use the same one-per-period schedule with CoinTimeout and coinDispersion,
                // and they keep spawning during the bonus phase.
                if (Time.time > spawn.nextCoinInterval)
                {
                    spawn.nextCoinTime = spawn.nextCoinInterval + spawn.CoinTimeout * (1 - UnityEngine.Random.value * spawn.coinDispersion);
                    spawn.nextCoinInterval += spawn.CoinTimeout;
                }

                if (Time.time > spawn.nextCoinTime)
                {
                    spawn.nextCoinTime = float.MaxValue;
                    var coinInstance = Instantiate(coinPrefab, spawn.transform, false);
                    Coin coin = coinInstance.GetComponent<Coin>();
                    coins.Add(coin);
                }
            }
        }

        private void SetDifficulty(Difficulty difficulty)
        {
            SetRandomRoadSkin();

            // Needs at least three spawn points; each lane gets its speed, speed spread, and spawn
            // and coin periods, which are the reciprocals of the rates.
            var spawn = spawnPoints[0];
            spawn.baseSpeed = difficulty.lineOneSpeed;
            spawn.speedDispersion = difficulty.lineOneDispersion;
            spawn.SpawnTimeout = 1 / difficulty.oneSpawnRate;
            spawn.spawnDispersion = difficulty.oneSpawnDispersion;
            spawn.CoinTimeout = 1 / difficulty.oneCoinRate;
            spawn.coinDispersion = difficulty.oneCoinDispersion;

            spawn = spawnPoints[1];
            spawn.baseSpeed = difficulty.lineTwoSpeed;
            spawn.speedDispersion = difficulty.lineTwoDispersion;
            spawn.SpawnTimeout = 1 / difficulty.twoSpawnRate;
            spawn.spawnDispersion = difficulty.twoSpawnDispersion;
            spawn.CoinTimeout = 1 / difficulty.twoCoinRate;
            spawn.coinDispersion = difficulty.twoCoinDispersion;

            spawn = spawnPoints[2];
            spawn.baseSpeed = difficulty.lineThreeSpeed;
            spawn.speedDispersion = difficulty.lineThreeDispersion;
            spawn.SpawnTimeout = 1 / difficulty.threeSpawnRate;
            spawn.spawnDispersion = difficulty.threeSpawnDispersion;
            spawn.CoinTimeout = 1 / difficulty.threeCoinRate;
            spawn.coinDispersion = difficulty.threeCoinDispersion;

            for (int i = 0; i < spawnPoints.Count; i++)
            {
                spawn = spawnPoints[i];
                // The SpawnTimeout setter already put the boundary one timeout past now, so this
                // moves it to two timeouts ahead. The first nextSpawnTime falls within the first
                // timeout from now.
                spawn.nextSpawnInterval += spawn.SpawnTimeout;
                spawn.nextSpawnTime = Time.time + spawn.SpawnTimeout * (1 - UnityEngine.Random.value * spawn.spawnDispersion);
            }
        }

        private void SetRandomRoadSkin()
        {
            // Integer Random.Range excludes the maximum, so this picks 1, 2 or 3; element 0 is
            // never toggled.
            var random = UnityEngine.Random.Range(1, 4);
            for (int i = 1; i < roadElements.Count; i++)
            {
                roadElements[i].gameObject.SetActive(random == i);
            }
        }

        private void CheckLevelTime()
        {
            var currentDiff = difficulties[difficultyIndex];
            var newFinish = finishLine.transform.position;
            float timeLeft = currentDiff.levelDuration + currentDiff.bonusDuration - (Time.time - levelStartTime);
            var speed = player.Speed;
            var playerY = player.transform.position.y;
            // Places the finish line as far ahead as the player travels in the remaining time,
            // with speed counted per frame at 60 frames per second. For example, 5 seconds left at
            // speed 0.1 puts it 30 units ahead, so it reaches the player as timeLeft hits zero.
            newFinish.y = playerY + timeLeft * (speed * 60);
            finishLine.transform.position = newFinish;

            // After levelDuration the bonus phase begins; after levelDuration plus bonusDuration
            // the level ends, and clearing gameStarted keeps it from ending twice.
            if (gameStarted && !bonusStarted && Time.time - levelStartTime > currentDiff.levelDuration)
            {
                bonusStarted = true;
            }
            else if (gameStarted && bonusStarted && Time.time - levelStartTime > currentDiff.levelDuration + currentDiff.bonusDuration)
            {
                gameStarted = false;

                while (vehicles.Count > 0)
                {
                    Destroy(vehicles[0].gameObject);
                    vehicles.RemoveAt(0);
                }

                // Only a finished level passes its score to ControllerSaveLove.AddCoins; a crash
                // does not.
                ControllerSaveLove.AddCoins(score);

                if (levelFinished != null)
                    levelFinished();
            }
        }
    }
}
