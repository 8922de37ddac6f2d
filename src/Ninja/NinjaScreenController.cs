/*
 * Runs one fruit-slicing round. After NextLevel or RestartLevel sets gameStarted, Update spawns a
 * fruit every spawnCooldown seconds and a bomb every spawnBombCooldown seconds, each on the lower
 * edge of a randomly chosen spawn zone and launched with a computed velocity. LoadLevel expands
 * the level's preset into a weighted list of fruit skin indices that SpawnFruit draws from. Each
 * cut fruit raises score, and passing the level's target stops the round, pays the reward and
 * raises win. Any bomb explosion stops the round and raises lose. LoadLevel alone resets the level
 * but does not start play.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ninja
{
    public class NinjaScreenController : MonoBehaviour
    {
        public Transform fruitPrefab;
        public Transform bombPrefab;
        public List<MeshRenderer> spawnZones;
        public Action win;
        public Action lose;
        [TooltipAttribute("Список списка вероятности спавна")]
        public List<SpawnSettings> spawnSettings;
        public float spawnCooldown;
        public float spawnBombCooldown;
        public int score = 0;
        public Vector3 gravity;
        /// <summary>
        /// Indexed by the level being played; levels past the end reuse the last entry (see
        /// OnFruitCut).
        /// </summary>
        public List<int> winScores;
        public List<int> rewards;
        /// <summary>
        /// Gates Update and the win check; cleared by a win or a bomb, and set only by NextLevel.
        /// </summary>
        bool gameStarted = false;

        /// <summary>
        /// Level that the next NextLevel call will load, while loadedLevel is the one in play.
        /// </summary>
        int currentLevel = 0;
        int loadedLevel = 0;
        List<int> spawnPreset;
        float lastSpawn;
        float lastBombSpawn;
        Bounds spawnBounds;

        [Serializable]
        public class SpawnSettings
        {
            public List<int> preset;
        }

        private void Awake()
        {
        }

        private void Update()
        {
            // Если игра не началась, ничего не делаем
            if (gameStarted == false)
                return;

            if (Time.time - lastSpawn > spawnCooldown)
            {
                lastSpawn = Time.time;
                SpawnFruit();
            }
            if (Time.time - lastBombSpawn > spawnBombCooldown)
            {
                lastBombSpawn = Time.time;
                SpawnBomb();
            }
        }

        public void NextLevel()
        {
            LoadLevel(currentLevel);
            // Loads first and then advances, clamped to the last settings index. With 3 levels and
            // currentLevel 2, level 2 loads and currentLevel stays 2, so later calls keep
            // replaying the last level.
            currentLevel = Mathf.Clamp(currentLevel + 1, 0, spawnSettings.Count - 1);
            gameStarted = true;
        }

        public void RestartLevel()
        {
            // Rewinding currentLevel makes NextLevel reload the same level. On the first call both
            // fields are 0, so level 0 loads.
            currentLevel = loadedLevel;
            NextLevel();
        }

        public void LoadLevel(int level)
        {
            // Заполняем спавнпресет
            spawnPreset = new List<int>();
            loadedLevel = level;
            List<int> preset = spawnSettings[level].preset;

            // preset[i] copies of index i are added. For example, preset {2, 1} gives spawnPreset
            // {0, 0, 1}, so skin 0 is drawn twice as often as skin 1.
            for (int i = 0; i < preset.Count; i++)
            {
                for (int j = 0; j < preset[i]; j++)
                {
                    spawnPreset.Add(i);
                }
            }

            // Score is cleared here, so both a restart and a new level start from 0.
            score = 0;
        }

        public int GetRewardAmount()
        {
            // Clamping lets levels beyond the rewards list pay the last listed amount.
            int index = Mathf.Clamp(loadedLevel, 0, rewards.Count - 1);
            return rewards[index];
        }

        void SpawnFruit()
        {
            spawnBounds = spawnZones[UnityEngine.Random.Range(0, spawnZones.Count)].bounds;

            // Вычисляем точку для спавна фрукта
            var zonePointX = spawnBounds.size.x * UnityEngine.Random.value;

            // Спавним фрукт
            Transform go = Instantiate(fruitPrefab);
            // Offsetting from bounds.min only in x places the object on the zone's minimum-y,
            // minimum-z edge, at a random point across its width.
            go.position = spawnBounds.min + new Vector3(zonePointX, 0f, 0f);

            // Настраиваем созданный фрукт
            FruitController fruitController = go.GetComponent<FruitController>();
            fruitController.cutted += OnFruitCut;
            int skinIndex = spawnPreset[UnityEngine.Random.Range(0, spawnPreset.Count)];
            fruitController.SetSkin(skinIndex);
            fruitController.gravity = gravity;

            // The velocity points back toward the world origin. x is scaled by 5 and pushed up to
            // 1 further in the same direction, and y is clamped to [0, 2] and scaled by 13. For
            // example, a spawn at (3, -4, 0) gives v = (-0.6, 0.8, 0), so x ends up between -4 and
            // -3 and y is 10.4. A zone above the origin gets y clamped to 0.
            Vector3 v = -go.position.normalized;
            v.x = v.x * 5 + UnityEngine.Random.value * Mathf.Sign(v.x);
            v.y = Mathf.Clamp(v.y, 0f, 2f) * 13;

            fruitController.initialVelocity = v;
        }

        void SpawnBomb()
        {
            spawnBounds = spawnZones[UnityEngine.Random.Range(0, spawnZones.Count)].bounds;

            // Вычисляем точку для спавна бомбы
            var zonePointX = spawnBounds.size.x * UnityEngine.Random.value;

            // Спавним бомбу
            Transform go = Instantiate(bombPrefab);
            go.position = spawnBounds.min + new Vector3(zonePointX, 0f, 0f);

            // Настраиваем созданную
            BombController bombController = go.GetComponent<BombController>();
            bombController.exploded += OnBombExplosion;
            // The integer Range excludes the upper bound, so the bomb skin is 0, 1 or 2.
            int skinIndex = UnityEngine.Random.Range(0, 3);
            bombController.SetSkin(skinIndex);
            bombController.gravity = gravity;

            Vector3 v = -go.position.normalized;
            v.x = v.x * 5 + UnityEngine.Random.value * Mathf.Sign(v.x);
            v.y = Mathf.Clamp(v.y, 0f, 2f) * 13;

            bombController.initialVelocity = v;
        }

        void OnFruitCut()
        {
            score++;
            
            // The test is strictly greater, so a target of 10 needs 11 cuts. The gameStarted check
            // keeps fruit cut after the round ends from winning again. The reward is added only
            // when win has a subscriber.
            int index = Mathf.Clamp(loadedLevel, 0, winScores.Count - 1);
            // Если собрали достаточно очков - выигрыш
            if (gameStarted && score > winScores[index]) {
                gameStarted = false;
                if (win != null) {
                    ControllerSaveLove.AddLove(GetRewardAmount());
                    win();
                }
            }
        }

        void OnBombExplosion()
        {
            // Конец игры
            gameStarted = false;
            if (lose != null) {
                lose();
            }
        }
    }
}
