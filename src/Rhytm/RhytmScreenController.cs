/*
 * Runs one round of the rhythm game: it builds up to three waves from the current difficulty,
 * starts a 60 second timer, and turns wave events into a single win or loss. A win raises
 * currentLevel and a loss, by collision or timeout, lowers it, both clamped to the difficulties
 * list. gameStopped lets only the first outcome through until RestartLevel is called. Button
 * swipes are handled here by swapping neighbouring launchers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rhytm
{
    public class RhytmScreenController : MonoBehaviour
    {
        public List<GameObject> topWavePrefabs;
        public List<GameObject> middleWavePrefabs;
        public List<GameObject> bottomWavePrefabs;
        public List<NoteButton> buttons;
        public Transform wavesHolder;
        public System.Action lose;
        public System.Action win;
        public List<Difficulty> difficulties;
        public float startTime;


        public bool gameStopped;

        /// <summary>
        /// Waves of the current round, destroyed and rebuilt by CreateWaves.
        /// </summary>
        private List<CyclycWave> waves = new List<CyclycWave>();
        private int currentLevel;
        private float gameDuration = 60;

        private void Awake()
        {
            startTime = Time.time;

            foreach (NoteButton button in buttons)
            {
                button.swipeLeft += OnButtonSwipeLeft;
                button.swipeRight += OnButtonSwipeRight;
            }
        }

        private void Update()
        {
            // FloorToInt makes this negative on the first frame after 60 seconds; for example,
            // 60.2 s elapsed gives floor(-0.2) = -1.
            if (GetGameTimeLeft() < 0)
            {
                // Only the first outcome counts. The check also needs a subscriber, so without one
                // the round is never marked as stopped.
                if (lose != null && !gameStopped)
                {
                    gameStopped = true;
                    currentLevel = Mathf.Clamp(currentLevel - 1, 0, difficulties.Count - 1);
                    lose();
                }
            }
        }

        public void RestartLevel()
        {
            startTime = Time.time;
            gameStopped = false;
            ClearFlyingNotes();
            CreateWaves();
        }

        public int GetGameTimeLeft()
        {
            // Whole seconds left, rounded down: 12.7 s elapsed gives 47.
            return Mathf.FloorToInt(gameDuration - (Time.time - startTime));
        }

        private void ClearFlyingNotes()
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].DisableFlyingNotes();
            }
        }

        private void CreateWaves()
        {
            for (int i = 0; i < waves.Count; i++)
            {
                Destroy(waves[i].gameObject);
            }
            waves.Clear();

            // currentLevel is clamped here too, so the index stays inside the list.
            Difficulty d = difficulties[Mathf.Clamp(currentLevel, 0, difficulties.Count - 1)];

            if (d.topChances.Count > 0)
            {
                int index = Random.Range(0, topWavePrefabs.Count);
                GameObject prefab = topWavePrefabs[index];
                GameObject obj = Instantiate(prefab);
                CyclycWave wave = obj.GetComponent<CyclycWave>();
                wave.SetDifficulty(d.topChances);
                wave.collided += OnCollided;
                wave.filled += OnFilled;
                waves.Add(wave);
            }

            if (d.middleChances.Count > 0)
            {
                int index = Random.Range(0, middleWavePrefabs.Count);
                GameObject prefab = middleWavePrefabs[index];
                GameObject obj = Instantiate(prefab);
                CyclycWave wave = obj.GetComponent<CyclycWave>();
                wave.SetDifficulty(d.middleChances);
                wave.collided += OnCollided;
                wave.filled += OnFilled;
                // Swiping inside a row is allowed only when some row above it was created, so the
                // topmost created row never allows swipes.
                if (d.topChances.Count > 0)
                {
                    wave.swipeAllowed = true;
                }
                waves.Add(wave);
            }

            if (d.bottomChances.Count > 0)
            {
                int index = Random.Range(0, bottomWavePrefabs.Count);
                GameObject prefab = bottomWavePrefabs[index];
                GameObject obj = Instantiate(prefab);
                CyclycWave wave = obj.GetComponent<CyclycWave>();
                wave.SetDifficulty(d.bottomChances);
                wave.collided += OnCollided;
                wave.filled += OnFilled;
                if (d.topChances.Count > 0 || d.middleChances.Count > 0)
                {
                    wave.swipeAllowed = true;
                }
                waves.Add(wave);
            }
        }

        public int GetRewardAmount()
        {
            // The level is raised before win fires, so the win handler reads 1 * 5 + 5 = 10 for
            // clearing level 0; at the top level the reward stays constant.
            return (currentLevel) * 5 + 5;
        }

        private void OnButtonSwipeRight(NoteButton button)
        {
            Debug.Log("Swipe right");
            // Swapping both positions and list slots keeps the list order matching the on-screen
            // order; the last button swaps with the first.
            int index = buttons.IndexOf(button);
            int neighbourIndex = ((index + 1) % (buttons.Count));

            Vector3 neighbourPosition = buttons[neighbourIndex].transform.position;
            buttons[neighbourIndex].transform.position = button.transform.position;
            button.transform.position = neighbourPosition;

            buttons[index] = buttons[neighbourIndex];
            buttons[neighbourIndex] = button;
        }

        private void OnButtonSwipeLeft(NoteButton button)
        {
            Debug.Log("Swipe left");
            int index = buttons.IndexOf(button);
            // Adding Count - 1 steps back one place with wrap-around: with 4 buttons, index 0
            // pairs with 3.
            int neighbourIndex = ((index + buttons.Count - 1) % (buttons.Count));

            Vector3 neighbourPosition = buttons[neighbourIndex].transform.position;
            buttons[neighbourIndex].transform.position = button.transform.position;
            button.transform.position = neighbourPosition;

            buttons[index] = buttons[neighbourIndex];
            buttons[neighbourIndex] = button;
        }

        private void OnFilled()
        {
            // Each fill event rechecks every wave; the round is won only when every cell of every
            // wave is filled.
            if (CheckFillingOfWaves())
            {
                if (win != null && !gameStopped)
                {
                    currentLevel = Mathf.Clamp(currentLevel + 1, 0, difficulties.Count - 1);
                    gameStopped = true;
                    win();
                }
            }
        }

        private void OnCollided()
        {
            if (lose != null && !gameStopped)
            {
                currentLevel = Mathf.Clamp(currentLevel - 1, 0, difficulties.Count - 1);
                gameStopped = true;
                lose();
            }
        }

        private bool CheckFillingOfWaves()
        {
            bool allFilled = true;
            for (int i = 0; i < waves.Count; i++)
            {
                // Starts true, so an empty wave list reports as filled.
                allFilled = allFilled && waves[i].IsFilled();
            }
            return allFilled;
        }
    }
}
