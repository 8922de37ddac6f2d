/*
 * Mirrors the match controller on screen. Awake subscribes to its score, win and lose events, so
 * the two score labels update on each change and the play window is swapped for the win or lose
 * window. Restart and next-level presses are passed back to the match controller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Airhockey
{
    public class AirhockeyUIController : MonoBehaviour
    {
        public AirhockeyScreenController screenController;
        public Text playerScoreText;
        public Text enemyScoreText;
        public Text winScoreText;
        public GameObject playWindow,winWindow,loseWindow;
        void Awake()
        {
            screenController.scoreChanged += OnScoreChanged;
            screenController.win += OnLevelFinished;
            screenController.lose += OnGameOver;
        }

        void OnScoreChanged()
        {
            playerScoreText.text = screenController.playerScore.ToString();
            enemyScoreText.text = screenController.enemyScore.ToString();
        }

        public void Exit()
        {
            // Loads the scene at build index 2.
            SceneManager.LoadScene(2);
        }

        public void RestartLevel()
        {
            playWindow.SetActive(true);
            screenController.RestartLevel();
        }

        public void NextLevel()
        {
            playWindow.SetActive(true);
            screenController.NextLevel();
        }

        void OnGameOver()
        {
            playWindow.SetActive(false);
            loseWindow.SetActive(true);
        }

        void OnLevelFinished()
        {
            playWindow.SetActive(false);
            winWindow.SetActive(true);
            // The reward is read before any NextLevel call raises it, so a first win passes 10 and
            // a win after one NextLevel passes 15.
            ControllerSaveLove.AddLove(screenController.GetRewardAmount());
            winScoreText.text = screenController.GetRewardAmount().ToString();
        }
        
    }
}
