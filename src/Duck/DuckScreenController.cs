/*
 * Runs the bubble round. It builds a pool of 40 bubbles, spawns good and bad ones on two
 * independent random timers, and adds bubble rewards to the score and the duck's lift. The round
 * ends as won when the duck touches the heart, or as lost when the duck reaches the top. NextLevel
 * resets score, bubbles and duck and picks the next LevelSettings entry. The playing flag stops
 * spawning and makes the win and loss callbacks fire once per round, with results passed out
 * through scoreChanged, roundWon and roundLost.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Duck
{
    public class DuckScreenController : MonoBehaviour
    {
        public System.Action<int> scoreChanged;
        public System.Action<int> roundWon;
        public System.Action roundLost;

        public List<LevelSettings> levelSettingsList;

        public GameObject bubblePrefab;
        public DuckController duck;
        public HeartController heart;
    
        ObjectsPool<BubbleController> bubbles = new ObjectsPool<BubbleController>();

        public int score = 0;

        bool playing = false;
    
        int currentLevel = -1;
        LevelSettings levelSettings;

        float nextBadSpawn = 0;
        float nextBadInterval = 0;
        float nextGoodSpawn = 0;
        float nextGoodInterval = 0;

        void Start()
        {
            heart.collidedDuck += OnHeartCollideDuck;
            duck.duckReachedTop += OnDuckReachedTop;
        
            // Exactly 40 bubbles are created, and NextLevel's hiding loop relies on that count.
            for (int i = 0; i < 40; i++)
            {
                var bubbleObject = Instantiate(bubblePrefab, transform);
                var bubble = bubbleObject.GetComponent<BubbleController>();
                bubble.collidedDuck += OnBubbleDuckCollision;
                bubbles.Push(bubble);
            }

            NextLevel();
        }

        void Update()
        {
            if (playing) {
                SpawnCycle();
            }
        }

        public void RestartLevel() {
            // Steps the index back so that NextLevel's increment lands on the same level again.
            currentLevel -= 1;
            NextLevel();
        }

        public void NextLevel() {
            this.playing = true;
            this.score = 0;
            scoreChanged?.Invoke(this.score);
        
            // Clamped to the last entry, so after the final level the last settings repeat.
            currentLevel = Mathf.Min(currentLevel + 1, levelSettingsList.Count - 1);
            levelSettings = levelSettingsList[currentLevel];

            // выключаем все пузыри
            for (int i = 0; i < 40; i++)
            {
                // Get walks the pool in a circle, so 40 calls touch each of the 40 bubbles once.
                var bubble = bubbles.Get();
                bubble.gameObject.SetActive(false);
            }

            nextGoodInterval = Time.time; // сразу спавним новый хороший пузырь
            nextBadInterval = Time.time; // сразу спавним новый плохой пузырь

            // но не очень сразу (дисперсия)
            nextBadSpawn = float.MaxValue;
            // Both spawn times stay at MaxValue until SpawnCycle schedules one inside the first
            // interval.
            nextGoodSpawn = float.MaxValue;

            duck.Reset();
            heart.gameObject.SetActive(false);
        }

        void SpawnCycle()
        {
            // хорошие пузыри
            if (nextGoodInterval < Time.time)
            {
                float interval = 1f / levelSettings.spawnGoodInSecond;
                // Schedules one spawn inside the period just begun, at an offset of interval ×
                // (0.5 ± dispersion/200). With 2 per second the interval is 0.5 s; dispersion 50
                // and a random 0.9 give 0.5 + 0.4 × 0.5 = 0.7, so the bubble appears 0.35 s into
                // the period.
                nextGoodSpawn = nextGoodInterval + interval * (0.5f + (UnityEngine.Random.value - 0.5f) * levelSettings.spawnGoodDispersion / 100f);
                nextGoodInterval += interval;
            }

            // плохие пузыри
            if (nextBadInterval < Time.time)
            {
                float interval = 1f / levelSettings.spawnBadInSecond;
                nextBadSpawn = nextBadInterval + interval * (0.5f + (UnityEngine.Random.value - 0.5f) * levelSettings.spawnBadDispersion / 100f);
                nextBadInterval += interval;
            }

            if (this.nextGoodSpawn < Time.time)
            {
                // Reset to MaxValue so each scheduled spawn happens once.
                this.nextGoodSpawn = float.MaxValue;
                this.SpawnGood();
            }

            if (this.nextBadSpawn < Time.time)
            {
                this.nextBadSpawn = float.MaxValue;
                this.SpawnBad();
            }
        }

        void SpawnGood()
        {
            // Integer Random.Range excludes the max, so the reward is 1 or 2.
            int reward = UnityEngine.Random.Range(1, 3);
            float ascendingIncrease = 0f;

            float size = UnityEngine.Random.Range(0.5f, 1f);

            // Dispersion is a percentage cut from the base rate: base 2, dispersion 30 and a
            // random 0.5 give 2 × 0.85 = 1.7.
            float maxAscendingRate = levelSettings.goodMaxAscendingRate * (1f - UnityEngine.Random.value * levelSettings.goodMaxAscendingDispersion / 100f);
        
            var bubble = SpawnBubble();
            bubble.maxAscendingRate = maxAscendingRate;
            bubble.SetScale(new Vector3(size, size, size));
            bubble.SetBubbleSettings(reward, ascendingIncrease);
        }

        void SpawnBad()
        {
            // Bad rewards are -2, -1 or 0. The scorer clamps them to zero, so they only change the
            // sprite and the duck's lift.
            int reward = UnityEngine.Random.Range(-2, 1);
            float ascendingIncrease = UnityEngine.Random.value * levelSettings.duckAscendForceIncrease;

            float size = UnityEngine.Random.Range(0.5f, 1f);

            float maxAscendingRate = levelSettings.badMaxAscendingRate * (1f - UnityEngine.Random.value * levelSettings.badMaxAscendingDispersion / 100f);
        
            var bubble = SpawnBubble();
            bubble.maxAscendingRate = maxAscendingRate;
            bubble.SetScale(new Vector3(size, size, size));
            bubble.SetBubbleSettings(reward, ascendingIncrease);
        }

        BubbleController SpawnBubble()
        {
            Vector3 bottomLeftOnScreen = Camera.main.ViewportToWorldPoint(new Vector3(0,0,1));
            // This is the bottom-right viewport corner, so bubbles start anywhere across the full
            // width, 2 to 4 units above the bottom.
            Vector3 topRightOnScreen = Camera.main.ViewportToWorldPoint(new Vector3(1,0,1));

            float spawnX = UnityEngine.Random.Range(bottomLeftOnScreen.x, topRightOnScreen.x);
            float spawnY = bottomLeftOnScreen.y + 2f + UnityEngine.Random.Range(0f, 2f);

            var spawnPos = new Vector3(spawnX, spawnY, 0f);

            // Get cycles without regard to state, so the bubble handed out 40 calls ago is reused
            // even if it is still on screen.
            var bubble = bubbles.Get();
            bubble.gameObject.SetActive(true);
            bubble.transform.position = spawnPos;

            return bubble;
        }

        void OnBubbleDuckCollision(BubbleController bubble)
        {
            // The bubble's lift bonus adds to the duck's decaying buoyancy; good bubbles carry 0.
            duck.additionalArchimedesForce += bubble.DuckAscendingForceIncrease;
        
            score += Mathf.Max(0, bubble.Reward);
            scoreChanged?.Invoke(this.score);

            // Once the target is reached, the heart is activated again on every scoring collision.
            if (score >= levelSettings.finishScore)
            {
                heart.gameObject.SetActive(true);
            }
        }

        void OnHeartCollideDuck()
        {
            // Ignores the heart once the round has already ended, so hearts are awarded once per
            // round.
            if (!playing)
            {
                return;
            }
        
            playing = false;

            int heartsToGive = levelSettings.smilesForHeart;
            ControllerSaveLove.AddLove(heartsToGive);
        
            roundWon?.Invoke(heartsToGive);
        }

        void OnDuckReachedTop()
        {
            if (!playing)
            {
                return;
            }
        
            playing = false;
        
            roundLost?.Invoke();
        }
    }
}
