/*
 * Connects the rhythm screen controller to its windows and timer text. A win or loss switches from
 * the play window to the matching result window. A win also adds the reward through
 * ControllerSaveLove and shows it. Both restart buttons bring back the play window and start a
 * fresh round at whatever level the controller now holds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Rhytm
{
    public class RhytmUIController : MonoBehaviour
    {
        public RhytmScreenController screenController;
        public Text scoreText;
        public Text winScoreText;
        public Text loseScoreText;
        public Text timerText;
        public GameObject playWindow;
        public GameObject winWindow;
        public GameObject loseWindow;

        void Awake()
        {
            screenController.win += OnLevelFinished;
            screenController.lose += OnGameOver;

            // Waves are built here in Awake and built again by Start's RestartLevel, which also
            // resets the windows.
            screenController.RestartLevel();
        }

        private void Start()
        {
            RestartLevel();
        }

        private void Update()
        {
            timerText.text = screenController.GetGameTimeLeft().ToString();
        }

        public void Exit()
        {
            // Loads the scene at build index 2.
            SceneManager.LoadScene(2);
        }

        public void RestartLevel()
        {
            playWindow.SetActive(true);
            winWindow.SetActive(false);
            loseWindow.SetActive(false);
            screenController.RestartLevel();
        }

        public void NextLevel()
        {
            playWindow.SetActive(true);
            winWindow.SetActive(false);
            loseWindow.SetActive(false);
            screenController.RestartLevel();
        }

        private void OnGameOver()
        {
            playWindow.SetActive(false);
            loseWindow.SetActive(true);
            loseScoreText.text = "0";
        }

        private void OnLevelFinished()
        {
            playWindow.SetActive(false);
            winWindow.SetActive(true);

            // The reward is read after the controller has already raised its level for this win.
            ControllerSaveLove.AddLove(screenController.GetRewardAmount());

            winScoreText.text = screenController.GetRewardAmount().ToString();
        }
    }
}
