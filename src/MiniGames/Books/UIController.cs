/*
 * Displays the book mini-game's timer, level number, scores, finish screen and the chosen girl's
 * portrait, all driven by GameController. Construct must run before Start, because Start reads the
 * config to pick the portrait.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace MiniGames.Books
{
    public class UIController : BaseUIController
    {
        [SerializeField] private List<Image> _girlImages;
            
        [SerializeField] private Text _timer;
        
        [SerializeField] private Text _levelCounter;

        [SerializeField] private GameObject _loseScreen;

        [SerializeField] private List<Text> _scores;

        [SerializeField] private GameObject _bottomPanel;

        private BooksConfig _config;

        public override void Construct(BaseGameConfig config)
        {
            _config = config as BooksConfig;
        }
        
        void Start()
        {
            HideFinishScreen();
            ShowGirl();
        }

        private void ShowGirl()
        {
            // GetInt returns 0 when the key is missing, so the first sprite is used by default.
            var girlId = PlayerPrefs.GetInt("GirlName");

            // An out-of-range id leaves the images unchanged and only logs an error.
            if (girlId < _config.girlsSprites.Count && girlId >= 0)
            {
                foreach (var image in _girlImages)
                {
                    image.sprite = _config.girlsSprites[girlId];
                }
            }
            else
            {
                Debug.LogError("Нет изображения для девушки с id = " + girlId);
            }
        }

        public void UpdateTimer(float time)
        {
            // The cast truncates toward zero, so 9.7 shows as "9 sec".
            _timer.text = ((int) time) + " sec";
        }

        public void ShowTimer()
        {
            _timer.gameObject.SetActive(true);
        }
        
        public void HideTimer()
        {
            _timer.gameObject.SetActive(false);
        }

        public void UpdateLevelCounter(int level)
        {
            // The level is shown 1-based, so level 0 appears as 1.
            _levelCounter.text = (level + 1).ToString();
        }
        
        public void ShowFinishScreen()
        {
            // The finish screen is the object held in _loseScreen.
            _loseScreen.SetActive(true);
        }

        public void HideFinishScreen()
        {
            _loseScreen.SetActive(false);
        }

        public void ChangeScore(int score)
        {
            foreach (var text in _scores)
            {
                // Every score label gets the same value.
                text.text = string.Empty + score;
            }
        }

        public void HideBottomPanel()
        {
            _bottomPanel.SetActive(false);
        }
    }
}
