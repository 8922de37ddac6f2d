/*
 * Mirrors DuckScreenController's round events in the UI: it swaps the play, win and lose windows,
 * writes score text, and relays its own UnityEvents. Subscribing in Awake matters because the
 * screen controller's Start already calls NextLevel and reports the first score.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Duck
{
    public class DuckUIController : MonoBehaviour
    {
        public DuckScreenController screenController;

        public Text scoreText;
        public Text winScoreText;
        public Text loseScoreText;

        public UnityEngine.Events.UnityEvent gameOver;
        public UnityEngine.Events.UnityEvent levelFinished;
        public UnityEngine.Events.UnityEvent levelStarted;

        public GameObject playWindow;
        public GameObject winWindow;
        public GameObject loseWindow;
    
        private void Awake()
        {
            screenController.scoreChanged += OnScoreChanged;
            screenController.roundWon += OnLevelFinished;
            screenController.roundLost += OnGameOver;
        }

        /// <summary>
        /// RestartGame and StartNewLevel only drive the round. RestartLevel and NextLevel also
        /// reopen the play window and raise levelStarted.
        /// </summary>
        public void RestartGame()
        {
            screenController.RestartLevel();
        }

        public void StartNewLevel()
        {
            screenController.NextLevel();
        }

        public void RestartLevel()
        {
            playWindow.SetActive(true);
            screenController.RestartLevel();
            levelStarted?.Invoke();
        }

        public void NextLevel()
        {
            playWindow.SetActive(true);
            screenController.NextLevel();
            levelStarted?.Invoke();
        }

        void OnGameOver()
        {
            playWindow.SetActive(false);
            loseWindow.SetActive(true);
        
            // The lose screen always shows 0.
            loseScoreText.text = "0";
        
            gameOver?.Invoke();
        }
    
        void OnLevelFinished(int score)
        {
            playWindow.SetActive(false);
            winWindow.SetActive(true);
        
            // Shows the round score, not the hearts value passed in.
            winScoreText.text = screenController.score.ToString();
        
            levelFinished?.Invoke();
        }
    
        private void OnScoreChanged(int newScore)
        {
            scoreText.text = newScore.ToString();
        }
    }
}
