/*
 * Displays the profile of the character picked by index and records that pick. UpdateGirlInfo
 * passes the line keys from girlProretries[index] to the LocalizedText component on each of seven
 * Text fields. It shows only the portrait at the same index, so both arrays must hold that index.
 * It then stores the index as a string in GameController.GirlName and as an int under the
 * PlayerPrefs key "GirlName". PressDown starts a press, and Update ends it.
 */
namespace Core
{
	using UnityEngine;
	using UnityEngine.UI;

	public class SelectGirlMenu : MonoBehaviour
	{
		[SerializeField] 
		private Image[] girlPortraits;
		/// <summary>
		/// Read in parallel with girlPortraits: entry i supplies the text keys for the character
		/// whose portrait is girlPortraits[i].
		/// </summary>
		public GirlProretries[] girlProretries;
		[SerializeField]
		private Text MainInfoText;
		[SerializeField]
		private Text HeightIndicator;
		[SerializeField]
		private Text WeightIndicator;
		[SerializeField]
		private Text BustIndicator;
		[SerializeField]
		private Text BodyIndicator;
		[SerializeField]
		private Text CharacterText;
		[SerializeField]
		private Text HobbyIndicator;

		private bool isPressed;
		private float pressedTime;

		private Vector3 startTouchMousePosition = Vector3.zero;

		private void Update()
		{
			// While pressed, moving the pointer more than 100 pixels left or right of the
			// PressDown position ends the press, and pressedTime stops growing.
			if (isPressed)
			{
				pressedTime += Time.deltaTime;
				Vector3 currentTouchMousePosition = Input.mousePosition;

				if (currentTouchMousePosition.x - startTouchMousePosition.x > 100)
				{
					isPressed = false;
				}

				if (Input.mousePosition.x - startTouchMousePosition.x < -100)
				{
					isPressed = false;
				}
			}
		}

		public void UpdateGirlInfo(int currentGirl)
		{
			MainInfoText.GetComponent<LocalizedText>().ChangeLine(girlProretries[currentGirl].MainInfotLine);
			HeightIndicator.GetComponent<LocalizedText>().ChangeLine(girlProretries[currentGirl].HeightLine);
			WeightIndicator.GetComponent<LocalizedText>().ChangeLine(girlProretries[currentGirl].WeightLine);
			BustIndicator.GetComponent<LocalizedText>().ChangeLine(girlProretries[currentGirl].BustLine);
			BodyIndicator.GetComponent<LocalizedText>().ChangeLine(girlProretries[currentGirl].BodyLine);
			CharacterText.GetComponent<LocalizedText>().ChangeLine(girlProretries[currentGirl].CharactertLine);
			HobbyIndicator.GetComponent<LocalizedText>().ChangeLine(girlProretries[currentGirl].HobbyLine);
			foreach (Image item in girlPortraits)
			{
				item.gameObject.SetActive(false);
			}
			girlPortraits[currentGirl].gameObject.SetActive(true);
			// GirlName is the decimal index, so 2 becomes "2". Other classes use it as a
			// PlayerPrefs key prefix and as a button group name prefix, and TrystSceneLoader
			// parses it back to an index.
			FindObjectOfType<GameController>().GirlName = currentGirl.ToString();
			PlayerPrefs.SetInt("GirlName", currentGirl);
		}

		public void PressDown()
		{
			isPressed = true;
			startTouchMousePosition = Input.mousePosition;
			pressedTime = 0;
		}
	}
}
