/*
 * Runs the Curer mini-game loop: a start screen, then a timed level, then either game over on
 * timeout or a gold reward and the next level on finish. Gold is kept in PlayerPrefs and shown in
 * goldIndicator. The level counter lives only in this component and starts at 1. The level objects
 * in levels are reused in a cycle, and later entries get less time.
 */
using Core;
using MiniGames;
using UnityEngine;
using UnityEngine.UI;

namespace Curer
{
    public class GUI : MonoBehaviour
    {
        [SerializeField]
        private Character character;

        [SerializeField]
        private GameObject startUi;
        [SerializeField]
        private GameObject gameUi;
        [SerializeField]
        private GameObject gameOverUi;

        [SerializeField]
        private GameTimer gameTimer;

        [SerializeField]
        private Text goldIndicator;

        [SerializeField]
        private Text levelText;

        [SerializeField]
        private GameObject addGoldIndicator;
        [SerializeField]
        private Text addGoldIndicatorText;


        [SerializeField]
        private GameObject[] levels;

        private GameController gameController;

        private int gold;
        private int Gold
        {
            get { return gold; }
            set
            {
                gold = value;
                goldIndicator.text = gold.ToString();
                PlayerPrefs.SetInt("Gold", gold);
                // Each change of gold also saves two more integers derived from it by fixed linear
                // formulas.
                PlayerPrefs.SetInt("LastPlaceId", gold * 12 + 1861);
                PlayerPrefs.SetInt("CurrentPlaceId", gold * 14 + 1961);
            }
        }

        private int level = 1;

        private void Start()
        {
            ShowUI(startUi);
            if (PlayerPrefs.HasKey("Gold"))
            {
                Gold = PlayerPrefs.GetInt("Gold");
            }
            gameTimer.OnTimeOut += OnTimeOut;
            character.OnFinish += OnFinish;
            levelText.text = "LEVEL: " + level;
            gameController = FindObjectOfType<GameController>();
        }

        private void OnDestroy()
        {
            gameTimer.OnTimeOut -= OnTimeOut;
            character.OnFinish -= OnFinish;
        }

        public void PressStart()
        {
            ShowUI(gameUi);
            // Levels cycle through the array: with three maps, level 4 uses map 0 again and gets
            // 150 - 10 = 140 on the timer, while map 2 gets 120.
            int map = (level - 1) % levels.Length;
            gameTimer.StartTimer(150 - (map + 1) * 10);
            foreach(GameObject level in levels)
            {
                level.SetActive(false);
            }
            levels[map].SetActive(true);
            // This lookup happens after the chosen map is activated, because GameObject.Find only
            // returns active objects.
            Vector3 position = GameObject.Find("CharacterPosition").transform.position;
            character.SetPosition(position);
        }

        private void ShowUI(GameObject ui)
        {
            startUi.SetActive(false);
            gameUi.SetActive(false);
            gameOverUi.SetActive(false);
            ui.SetActive(true);
        }

        private void OnTimeOut()
        {
            ShowUI(gameOverUi);
            character.StopMove();
        }

        private void OnFinish()
        {
            addGoldIndicator.SetActive(true);
            int goldMultiplier = 1;
            if(gameController != null)
            {
                // Any remaining booster time doubles the reward. Without a GameController the
                // multiplier stays 1.
                goldMultiplier = gameController.BoosterGoldTime <= 0 ? 1 : 2;
            }
            
            // The reward is 10 plus 2 per level, capped at 20, all times the multiplier: level 1
            // gives 12 and level 5 or above gives 20, or 24 and 40 with the booster.
            int gold = Mathf.Min(20*goldMultiplier, 10*goldMultiplier + level * 2*goldMultiplier);
            addGoldIndicatorText.text = "+" + gold;
            Gold += gold;
            level++;
            levelText.gameObject.SetActive(true);
            levelText.text = "LEVEL: " + level;
            ShowUI(startUi);
        }
    }
}
