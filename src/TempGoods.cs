/*
 * Buys a one-off mood item with gold. With at least price gold, it deducts price, adds addMood as
 * love, and hides itself and secondButton; otherwise nothing happens.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempGoods : MonoBehaviour
{
	[SerializeField]
	private Purchaser purchaser;
	[SerializeField]
	private GameObject secondButton;
	[SerializeField]
	private int price = 5;
	[SerializeField]
	private int addMood = 5;
	private int addLove;

	public void OnPress()
	{
		addLove = 0;

		if (purchaser.Gold >= price)
		{
			purchaser.Gold -= price;
			addLove += addMood;
			ControllerSaveLove.AddLove(addLove);
			secondButton.SetActive(false);
			gameObject.SetActive(false);
		}
	}
}
