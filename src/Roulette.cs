/*
 * Runs the stepped interaction roulette. Each StartRoulette call rolls the chance configured for
 * the current step and mood band: success advances the step and raises the mood, failure bans the
 * girl, lowers the mood and resets to step 0. Mood changes scale with the current mood. A ban
 * stores an end time in PlayerPrefs, which hides the first button and schedules a free line on the
 * Room.
 */
using Core;
using UnityEngine;
using UnityEngine.UI;

public class Roulette : MonoBehaviour
{
	[SerializeField] private Room room;
	[SerializeField] private GameObject[] buttons;
	[SerializeField] private Image[] chanceImages;

	private GameController gameController;
	private Configurator configurator;
	private int currentStep;

	private void Awake() // Room.Start enters the room through EnterInRoom: ready before any Start
	{
		gameController = FindObjectOfType<GameController>();
		configurator = gameController.GetComponent<Configurator>();
		gameController.OnAddMood += OnAddMood;

        // Chance bars are filled from index 1; image 0 is left as set in the scene.
        for (var i = 1; i < chanceImages.Length; i++)
        {
            var currentChance = configurator.GirlPropetries[System.Convert.ToInt32(gameController.GirlName)].MoodPropetries
                [gameController.GirlMoodIndex()].Chances[i];
            chanceImages[i].fillAmount = currentChance;
        }
    }

	private void OnDestroy()
	{
		gameController.OnAddMood -= OnAddMood;
	}

	public void EnterInRoom()
	{
		// A ban is active while the stored end time lies in the future; with no stored key, GetInt
		// returns 0 and there is no ban.
		var isGirlBan = PlayerPrefs.GetInt(gameController.GirlName + "Ban") > (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
		buttons[0].SetActive(isGirlBan == false);
	}

	private void OnAddMood(float _value)
	{
		var isGirlBan = PlayerPrefs.GetInt(gameController.GirlName + "Ban") > (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;

		// Adding mood while on step 1 swaps button 0 for button 1 unless banned.
		if (currentStep == 1 && isGirlBan == false)
		{
			buttons[0].SetActive(false);
			buttons[1].SetActive(true);
		}
	}

	public void StartRoulette(int _step)
	{
		foreach (GameObject button in buttons)
		{
			button.SetActive(false);
		}

		var currentChance = configurator.GirlPropetries[System.Convert.ToInt32(gameController.GirlName)].MoodPropetries
			[gameController.GirlMoodIndex()].Chances[currentStep];

		// Succeeds with probability about currentChance: with 0.7, any roll above 0.3 wins.
		if (Random.value > 1 - currentChance)
		{
			// The step is capped at 3, and ChangeMood then reads the new step's Actions value.
			currentStep = Mathf.Min(3, currentStep = currentStep + 1);
			buttons[currentStep].SetActive(true);
			ChangeMood(true);
			Debug.Log("Sucs " + currentChance);
		}
		else
		{
			// SetBan runs before the reset, so the ban length comes from the step reached.
			SetBan();
			ChangeMood(false);
			currentStep = 0;
			Debug.Log("Lose ");
		}
	}

	public void ChangeMood(bool _up)
	{
		var currentBlock = gameController.GirlMoodIndex((int) gameController.GirlMood);
		// Mood moves by mood × Actions[step]/100 × MoodFactor: mood 400, Actions 5 and MoodFactor
		// 1 give +20 or -20.
		var currentMoodFactor = configurator.GirlPropetries[System.Convert.ToInt32(gameController.GirlName)].MoodPropetries[currentBlock].Actions[currentStep] * 0.01f;

		if (_up == false)
		{
			currentMoodFactor = -currentMoodFactor;
			SetBan();
		}

		var moodFactor = configurator.GirlPropetries[System.Convert.ToInt32(gameController.GirlName)].MoodPropetries[currentBlock].MoodFactor;
		Debug.Log("Настроение изменено на: " + gameController.GirlMood * currentMoodFactor * moodFactor);
		gameController.GirlMood += gameController.GirlMood * currentMoodFactor * moodFactor;
	}

	private void SetBan()
	{
		// The ban ends BanTimes[currentStep] seconds from now, stored as Unix seconds under the
		// girl name plus Ban.
		var time = configurator.GirlPropetries[System.Convert.ToInt32(gameController.GirlName)].BanTimes[currentStep];
		time += (int) (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
		PlayerPrefs.SetInt(gameController.GirlName + "Ban", time);
		StartCoroutine(room.TrySayFreePhrase(UnityEngine.Random.Range(10,30)));
	}
}
