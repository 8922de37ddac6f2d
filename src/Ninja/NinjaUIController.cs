/*
 * Connects the fruit round controller to its windows and texts. Awake subscribes to win and lose,
 * Start opens level 0 through RestartLevel, and Restart or Next reopen the play window and fire
 * levelStarted. The win and lose handlers swap windows, fill in the result text and fire their
 * UnityEvents. Update copies the live score into scoreText every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Ninja
{
    public class NinjaUIController : MonoBehaviour
    {
        public NinjaScreenController screenController;
        public Text scoreText;
        public Text winScoreText;
        public Text loseScoreText;
        public UnityEvent gameOver;
        public UnityEvent levelFinished;
        public UnityEvent levelStarted;
        public GameObject playWindow;
        public GameObject winWindow;
        public GameObject loseWindow;

        private void Awake()
        {
            // Subscribing in Awake, before Start calls RestartLevel, ensures the handlers exist
            // before the first round can end.
            screenController.win += OnLevelFinished;
            screenController.lose += OnGameOver;
        }

        private void Start()
        {
            RestartLevel();
        }

        public void Exit()
        {
            SceneManager.LoadScene(2);
        }

        public void RestartLevel()
        {
            playWindow.SetActive(true);

            screenController.RestartLevel();

            if (levelStarted != null)
                levelStarted.Invoke();
        }

        public void NextLevel()
        {
            playWindow.SetActive(true);

            screenController.NextLevel();

            if (levelStarted != null)
                levelStarted.Invoke();
        }

        void OnGameOver()
        {
            playWindow.SetActive(false);
            loseWindow.SetActive(true);

            // The lose window always shows 0, whatever the score.
            loseScoreText.text = "0";

            if (gameOver != null)
                gameOver.Invoke();
        }

        void OnLevelFinished() {
            playWindow.SetActive(false);
            winWindow.SetActive(true);

            // GetRewardAmount uses loadedLevel, which is still the level just won because
            // NextLevel has not run yet.
            winScoreText.text = screenController.GetRewardAmount().ToString();

            if (levelFinished != null)
                levelFinished.Invoke();
        }

        private void Update()
        {
            scoreText.text = screenController.score.ToString();
        }
    }
}
