/*
 * Resets the room screen's overlay. With the girl present it shows her mood panel (hidden at
 * first), action menu and words, and tells the Roulette she entered. With her away it shows only
 * the per-room UI object named after the selected room, and only while the keyhole is down. In
 * both cases the skin shop button is enabled only when the selected room has skins.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Core
{
	public class RoomUI : MonoBehaviour
	{
		[SerializeField] private Animator panelMoodAnimator;
		[SerializeField] private InteractionMenu actionMenu;
		[SerializeField] private Roulette roulette;
		[SerializeField] private GameObject wordsGirlText;
		[SerializeField] private GameObject keyhole;
		[SerializeField] private Button buttonSkinShop;
		[SerializeField] private SkinButtonsController skinButtonsController;
		[SerializeField] private GameObject[] roomUis;

		public void SetRoomUI()
		{
			foreach (GameObject roomUi in roomUis)
			{
				roomUi.SetActive(false);
			}

			GameController gameController = FindObjectOfType<GameController>();
			bool isGirlInTheRoom = gameController.FolderName == PlayerPrefs.GetString("SelectedRoom");
			panelMoodAnimator.gameObject.SetActive(isGirlInTheRoom);
			actionMenu.gameObject.SetActive(isGirlInTheRoom);
			wordsGirlText.SetActive(isGirlInTheRoom);

			if (isGirlInTheRoom)
			{
				actionMenu.Show();
				panelMoodAnimator.SetBool("Visible", false);
				roulette.EnterInRoom();
            }
			else
			{

				foreach (GameObject roomUi in roomUis)
				{
					if (keyhole.activeSelf==false && roomUi.name == PlayerPrefs.GetString("SelectedRoom"))
					{
						roomUi.SetActive(true);
					}
				}
			}

			buttonSkinShop.interactable = skinButtonsController.HasSkins(PlayerPrefs.GetString("SelectedRoom"));
		}
	}
}
