/*
 * Shows the skin buttons for the current character and room and handles skin purchases. Start
 * caches GameController and Purchaser and subscribes to Purchaser.OnPurchase; OnDestroy removes
 * that handler. Button groups are matched by object name, built as GirlName followed by a room
 * name, so GirlName "1" with room "Bath" selects the group named "1Bath".
 */
using Core;
using UnityEngine;

public class SkinButtonsController : MonoBehaviour
{
	[SerializeField]
	private GameObject[] buttonGroups;
	[SerializeField]
	private GameObject buyEffectPrefab;
	[SerializeField]
	private GameObject skinsShopWindow;
	[SerializeField]
	private GameObject skinBuyWindow;
	public ButtonBuySkin ButtonBuySkin;

	[HideInInspector]
	public int Price;
	[HideInInspector]
	public string SkinName = string.Empty;

	private GameController gamecontroller;
	private Purchaser purchaser;

	/// <summary>
	/// Set only during the 0.2 seconds after PressPurchaseSkin, so OnPurchase ignores purchase
	/// events raised outside that window.
	/// </summary>
	private bool waitPurchaserAnswer;

	// Use this for initialization
	void Start ()
	{
		gamecontroller = FindObjectOfType<GameController>();
		purchaser = FindObjectOfType<Purchaser>();

		purchaser.OnPurchase += OnPurchase;
	}
	void OnDestroy()
	{
		purchaser.OnPurchase -= OnPurchase;
	}

	public void SetSkinButtons()
	{
		if (PlayerPrefs.HasKey("SelectedRoom"))
		{
			// Fetched again here so this works even when called before Start has cached the
			// controller.
			gamecontroller = FindObjectOfType<GameController>();

			foreach (GameObject _buttonGroup in buttonGroups)
			{
				// Only the matching group stays active. Without a saved SelectedRoom key, every
				// group keeps its current state.
				_buttonGroup.SetActive(_buttonGroup.name == gamecontroller.GirlName + PlayerPrefs.GetString("SelectedRoom"));
			}
		}
	}

	public void PressPurchaseSkin()
	{
		waitPurchaserAnswer = true;
		// Price and SkinName must be set beforehand, since both are handed to the purchaser here.
		purchaser.SetPrice(Price);
		purchaser.BuySkin(SkinName);
		Invoke("EndWait", 0.2f);
	}
	private void EndWait()
	{
		waitPurchaserAnswer = false;
	}

	private void OnPurchase(string _productName)
	{
		// On a purchase inside the window, closes the buy window, hides the buy button, spawns the
		// effect, adds 10 love and rechecks the balloons.
		if (waitPurchaserAnswer)
		{
			Room room = FindObjectOfType<Room>();
			skinBuyWindow.SetActive(false);
			ButtonBuySkin.gameObject.SetActive (false);
			Instantiate(buyEffectPrefab);
			ControllerSaveLove.AddLove(10);

			BaloonsController _baloonsController = FindObjectOfType<BaloonsController>();
			_baloonsController.CheckBaloons();
		}
	}

	/// <summary>
	/// Returns true if any group is named GirlName plus _roomName. Uses the controller cached in
	/// Start, so it needs Start to have run.
	/// </summary>
	public bool HasSkins(string _roomName)
	{
		bool _hasSkins = false;

		foreach (GameObject _buttonGroup in buttonGroups)
		{

			if (_buttonGroup.name == gamecontroller.GirlName + _roomName)
			{
				Debug.LogWarning("_buttonGroup.name - " + _buttonGroup.name);
				Debug.LogWarning(("gamecontroller.GirlName + PlayerPrefs.GetString(SelectedRoom) - " + gamecontroller.GirlName + PlayerPrefs.GetString("SelectedRoom")));
				_hasSkins = true;
			}
		}

		return _hasSkins;
	}
}
