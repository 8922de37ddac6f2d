/*
 * Drives the game's screen: it subscribes to the board's win and lose actions in Awake, starts the
 * first level in Start, and each frame redraws the countdown and remaining mistakes from the
 * board's public properties.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Valdavio;

namespace Sushi
{
	public class UIController : MonoBehaviour
	{
		public SushiScreenController screenController;
		public Text timerText;
		public Text availablePenaltiesText;
		public Text scoreText;
		public Text winScoreText;
		public Text loseScoreText;
		public GameObject playWindow;
		public GameObject winWindow;
		public GameObject loseWindow;

		private void Awake()
		{
			screenController.win += OnLevelFinished;
			screenController.lose += OnGameOver;
		}

		private void Start()
		{
			RestartLevel();
		}

		private void Update()
		{
			string timerStr = string.Empty;

			float remainSec = screenController.RoundStartTime + screenController.ShowDishesTimeout - Time.time;
			// The text stays blank once the show phase ends, and the "0" format rounds, so 2.6 s
			// shows "3".
			if (remainSec > 0) timerStr = remainSec.ToString("0");
			
			timerText.text = timerStr;

			string penaltiesStr = string.Empty;
			// The count is hidden once it drops below zero, which is when lose has fired.
			if(screenController.AvailablePenalties >= 0)
			{
				penaltiesStr = screenController.AvailablePenalties.ToString();
			} 

			availablePenaltiesText.text = penaltiesStr;
		}

		public void Exit()
		{
			// The Scenes value is cast to serve as the scene's build index.
			SceneManager.LoadScene((int)Scenes.Start);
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
			// Coins are credited here, and the same reward amount is shown on the win window.
			ControllerSaveLove.AddCoins(screenController.GetRewardAmount());
			winScoreText.text = screenController.GetRewardAmount().ToString();
		}
	}
}
