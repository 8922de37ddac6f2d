/*
 * Swaps the pentomino game's play, win and lose windows in response to GameUIController's win and
 * lose events. It also forwards restart and next-level requests to that controller. On a win it
 * adds the current level's reward through ControllerSaveLove and shows that amount.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SolsaTor
{
    public class CommonUIController : MonoBehaviour
    {
        public GameUIController screenController;
        public Text winScoreText;
        public GameObject playWindow;
        public GameObject winWindow;
        public GameObject loseWindow;

        private void Awake()
        {
            screenController.win += OnLevelFinished;
            screenController.lose += OnGameOver;
        }

        //  Выход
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
            // Both reward calls run before any level change, so the amount added equals the amount
            // shown.
            ControllerSaveLove.AddLove(screenController.GetRewardAmount());

            winScoreText.text = screenController.GetRewardAmount().ToString();
        }
    }
}
