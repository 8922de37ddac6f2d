/*
 * Connects the race controller to the UI. It copies the score into the running, win and lose text
 * fields and turns the controller's gameOver and levelFinished callbacks into inspector-wired
 * UnityEvents. Its RestartLevel and NextLevel forward to the controller and then raise
 * levelStarted.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Racing
{
    public class RacingUIController : MonoBehaviour
    {
        public RacingScreenController screenController;
        public UnityEvent gameOver;
        public UnityEvent levelFinished;
        public UnityEvent levelStarted;

        public UnityEngine.UI.Text scoreText;
        public UnityEngine.UI.Text winScoreText;
        public UnityEngine.UI.Text loseScoreText;

        private void Awake()
        {
            // Subscribing in Awake puts the handlers in place before any Start runs.
            screenController.gameOver += OnGameOver;
            screenController.levelFinished += OnLevelFinished;
        }

        public void Exit()
        {
            // Loads the scene at build index 2.
            SceneManager.LoadScene(2);
        }

        public void RestartLevel()
        {
            screenController.RestartLevel();

            if (levelStarted != null)
                levelStarted.Invoke();
        }

        public void NextLevel()
        {
            screenController.NextLevel();

            if (levelStarted != null)
                levelStarted.Invoke();
        }

        private void OnGameOver()
        {
            loseScoreText.text = screenController.score.ToString();

            if (gameOver != null)
                gameOver.Invoke();
        }

        private void OnLevelFinished()
        {
            winScoreText.text = screenController.score.ToString();

            if (levelFinished != null)
                levelFinished.Invoke();
        }

        void Update()
        {
            // Refreshed every frame, so coin pickups show without an extra callback.
            scoreText.text = screenController.score.ToString();
        }
    }
}
