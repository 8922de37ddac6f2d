/*
 * Connects the disc game's UIController to the UI. A win or a loss hides the play window, shows
 * the matching result window with a score and raises a UnityEvent. RestartLevel and NextLevel show
 * the play window again, restart the board through the controller and raise levelStarted.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace Reversi
{
    public class CommonUIController : MonoBehaviour
    {
        public UIController screenController;

        public Text scoreText;
        public Text winScoreText;
        public Text loseScoreText;
        public UnityEvent gameOver;
        public UnityEvent levelFinished;
        public UnityEvent levelStarted;

        public GameObject playWindow;
        public GameObject winWindow;
        public GameObject loseWindow;

        void Awake()
        {
            // win goes to the level-finished handler and lose goes to the game-over handler.
            screenController.win += OnLevelFinished;
            screenController.lose += OnGameOver;
        }

        private void Start()
        {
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
            // NextLevel and RestartLevel behave the same here: both call
            // screenController.RestartLevel.
            screenController.RestartLevel();

            if (levelStarted != null)
                levelStarted.Invoke();
        }

        private void OnGameOver()
        {
            playWindow.SetActive(false);
            loseWindow.SetActive(true);

            // A loss always shows a score of 0.
            loseScoreText.text = "0";

            if (gameOver != null)
                gameOver.Invoke();
        }

        private void OnLevelFinished()
        {
            playWindow.SetActive(false);
            winWindow.SetActive(true);

            winScoreText.text = screenController.GetRewardAmount().ToString();

            if (levelFinished != null)
                levelFinished.Invoke();
        }
    }
}
