/*
 * Runs a per-character date ("tryst") cycle stored in PlayerPrefs under keys prefixed with
 * GameController.GirlName. OnChangeMood starts a "SuperMoodTime" Unix timestamp when mood rises
 * above 800 and deletes it when mood drops below 800. Progress is hours since that timestamp
 * divided by configurator.TrystTime. At progress ≈ 1, PressTryst lights rooms and enters
 * SelectTime. ShowSetTrustDialog holds the chosen hours until PressOkSetTryst saves them through
 * SetTrystTime, which sets WaitTryst. PressBuyTryst instead spends diamonds, books the room slot
 * covering now and loads "3_Tryst". Awake derives the state from saved keys, and OnEnable first
 * clears stale bookings.
 */
using System;
using Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public enum TrystState
{
	WaitSuperMood,
	WaitTryst,
	TrystNow,
	SelectTime
}

public class Tryst : MonoBehaviour
{

	[SerializeField]
	private Slider sliderProgress;
	[SerializeField]
	private GameObject windowProgress;
	[SerializeField]
	private GameObject windowSetTryst;
	[SerializeField]
	private GameObject buttonReverse;
	[SerializeField]
	private Text timeIndicatorSetTryst;
	[SerializeField]
	private GameObject windowTrystHasSet;
	[SerializeField]
	private Text timeIndicatorTrystHasSet;
	[SerializeField]
	private GameObject setTrystBubble;
	[SerializeField]
	private int price = 20;

	public TrystState TrystState;

	private Configurator configurator;
	private GameController gameController;
	/// <summary>
	/// Hours of day (e.g. 18.5 for 18:30) held between ShowSetTrustDialog and PressOkSetTryst.
	/// </summary>
	private float timeIn;
	private float timeOut;

	private float progress
	{
		get
		{
			string _key = gameController.GirlName + "SuperMoodTime";

			float _progress = 0;

			if (PlayerPrefs.HasKey(_key))
			{
				// Seconds elapsed since mood passed 800. With 7200 s and TrystTime 4: 7200 / 3600
				// / 4 = 0.5. With no key, progress stays 0.
				int _deltaTime = (Int32) ((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds) - PlayerPrefs.GetInt(_key);
				_progress = _deltaTime / 3600f / configurator.TrystTime;
			}

			return _progress;
		}
	}

	void Awake()
	{
		// Done in Awake because OnEnable, which runs right after, reads progress through
		// gameController and configurator.
		gameController = FindObjectOfType<GameController>();
		gameController.OnChangeMood += OnChangeMood;
		configurator = FindObjectOfType<Configurator>();

		TrystState = GetTrystState();
	}

	private void OnEnable()
	{
		// Runs before reading progress because it can delete SuperMoodTime, which resets the
		// slider to 0 after a finished tryst.
		TryClearTrystInfo();

		sliderProgress.value = progress;
	}

	void OnDestroy()
	{
		gameController.OnChangeMood -= OnChangeMood;
	}

	public void PressTryst()
	{
		// Two separate checks: WaitTryst or TrystNow opens the booked window, WaitSuperMood checks
		// progress, and SelectTime does nothing.
		if (TrystState == TrystState.WaitTryst || TrystState == TrystState.TrystNow)
		{
			windowTrystHasSet.SetActive(true);
		}

		if (TrystState == TrystState.WaitSuperMood)
		{
			if (progress > .999f)
			{
				int _count = 0;

				setTrystBubble.SetActive(true);
				buttonReverse.SetActive(true);

				ButtonRoom[] _buttonRooms = FindObjectsOfType<ButtonRoom>();

				foreach (ButtonRoom _buttonRoom in _buttonRooms)
				{
					if (_buttonRoom.TryLight())
					{
						_count++;
					}
				}

				// SelectTime is entered only when at least one room accepted the highlight;
				// otherwise the state stays WaitSuperMood.
				if (_count > 0)
				{
					TrystState = TrystState.SelectTime;
				}
			}
			else
			{
				windowProgress.SetActive(true);
			}
		}
	}

	public void PressOkSetTryst()
	{
		SetTrystTime(timeIn, timeOut);
		windowSetTryst.SetActive(false);
	}

	public void PressReverse()
	{
		ButtonRoom[] _buttonRooms = FindObjectsOfType<ButtonRoom>();

		foreach (ButtonRoom _buttonRoom in _buttonRooms)
		{
			_buttonRoom.LightOff();
		}

		TrystState = TrystState.WaitSuperMood;
		buttonReverse.SetActive(false);
		setTrystBubble.SetActive(false);
	}

	public void PressBuyTryst()
	{
		Purchaser _purchaser = FindObjectOfType<Purchaser>();

		if (_purchaser.Diamond >= price)
		{
			// Local hour of day as a fraction: 14:30:00 gives 14.5.
			float _currentTime = DateTime.Now.Hour + DateTime.Now.Minute/60f + DateTime.Now.Second/3600f;

			ButtonRoom[] _buttonRooms = FindObjectsOfType<ButtonRoom>();

			foreach (ButtonRoom _buttonRoom in _buttonRooms)
			{
				if (_buttonRoom.TimeIn < _currentTime && _buttonRoom.TimeOut > _currentTime)
				{
					// Bounds are strict. If several rooms cover the current time, each call
					// overwrites the keys and the last one wins.
					SetTrystTime(_buttonRoom.TimeIn, _buttonRoom.TimeOut);
				}
			}

			_purchaser.Diamond -= price;

			SceneManager.LoadScene("3_Tryst");
		}
	}

	public void ShowSetTrustDialog(float _timeIn, float _timeOut)
	{
		timeIn = _timeIn;
		timeOut = _timeOut;

		windowSetTryst.SetActive(true);
	}

	public void SetTrystTime(float _timeIn, float _timeOut)
	{
		Debug.LogWarning("Назначаем Свидание на: " + _timeIn);
		
		PlayerPrefs.SetFloat(gameController.GirlName + "TrystTimeIn", _timeIn);
		PlayerPrefs.SetFloat(gameController.GirlName + "TrystTimeOut", _timeOut);
		// The Unix booking time, later compared with seconds since local midnight to tell whether
		// the booking was made today.
		PlayerPrefs.SetInt(gameController.GirlName + "TrystTime", (Int32)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);

		TrystState = TrystState.WaitTryst;

		ButtonRoom[] _buttonRooms = FindObjectsOfType<ButtonRoom>();

		foreach (ButtonRoom _buttonRoom in _buttonRooms)
		{
			_buttonRoom.LightOff();
			_buttonRoom.CheckTryst();
		}

		setTrystBubble.SetActive(false);
		buttonReverse.SetActive(false);
	}

	public void SetTimeInticators(string _text)
	{
		timeIndicatorSetTryst.text = _text;
		timeIndicatorTrystHasSet.text = _text;
	}

	public bool IsTryst(float _timeIn)
	{
		float _currentTime = DateTime.Now.Hour + DateTime.Now.Minute/60f + DateTime.Now.Second/3600f;

		// True only when the booking is more recent than local midnight: at 10:00 the limit is
		// 36000 s, so a booking made 11 hours ago fails. With no key, GetInt gives 0 and the test
		// fails.
		bool _isAnyTryst = ((Int32)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds - PlayerPrefs.GetInt(gameController.GirlName + "TrystTime") < _currentTime*3600);
		// Matches the room by its start hour within 0.01 hour (36 s).
		bool _isMyTryst = Mathf.Abs(_timeIn - PlayerPrefs.GetFloat(gameController.GirlName + "TrystTimeIn")) < .01f;
		// A missing TrystTimeOut reads as 0, so any time after midnight counts as finished.
		bool _isTimeToFinishTryst = (_currentTime > PlayerPrefs.GetFloat(gameController.GirlName + "TrystTimeOut"));

		return _isAnyTryst && !_isTimeToFinishTryst && _isMyTryst;
	}

	private TrystState GetTrystState()
	{
		float _currentTime = DateTime.Now.Hour + DateTime.Now.Minute / 60f + DateTime.Now.Second / 3600f;

		bool _isAnyTryst = ((Int32)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds - PlayerPrefs.GetInt(gameController.GirlName + "TrystTime") < _currentTime * 3600);
		bool _isTimeToFinishTryst = (_currentTime > PlayerPrefs.GetFloat(gameController.GirlName + "TrystTimeOut"));

		if (_isAnyTryst && !_isTimeToFinishTryst)
		{
			// Strictly between the in and out hours gives TrystNow; a booking today that has not
			// started gives WaitTryst.
			bool _isTrystNow = (_currentTime > PlayerPrefs.GetFloat(gameController.GirlName + "TrystTimeIn")) && (_currentTime < PlayerPrefs.GetFloat(gameController.GirlName + "TrystTimeOut"));

			if (_isTrystNow)
			{
				return TrystState.TrystNow;
			}
			else
			{
				return TrystState.WaitTryst;
			}
		}

		return TrystState.WaitSuperMood;
	}

	private void OnChangeMood(float _value)
	{
		string _key = gameController.GirlName + "SuperMoodTime";

		// A value of exactly 800 changes nothing; an existing timestamp is kept rather than reset
		// while mood stays above 800.
		if (_value > 800 && !PlayerPrefs.HasKey(_key))
		{
			PlayerPrefs.SetInt(_key, (Int32)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
		}
		if (_value < 800 && PlayerPrefs.HasKey(_key))
		{
			PlayerPrefs.DeleteKey(_key);
		}
	}

	private void TryClearTrystInfo()
	{
		float _currentTime = DateTime.Now.Hour + DateTime.Now.Minute / 60f + DateTime.Now.Second / 3600f;
		bool _isAnyTryst = ((Int32)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds - PlayerPrefs.GetInt(gameController.GirlName + "TrystTime") < _currentTime * 3600);
		bool _isTimeToFinishTryst = (_currentTime > PlayerPrefs.GetFloat(gameController.GirlName + "TrystTimeOut"));

		
		// Only when a booking exists and it was not made today or its end hour has passed.
		// SuperMoodTime is deleted with the booking keys, so the mood timer starts over.
		if (PlayerPrefs.HasKey(gameController.GirlName + "TrystTime"))
		{
			if (!_isAnyTryst || _isTimeToFinishTryst)
			{
				PlayerPrefs.DeleteKey(gameController.GirlName + "SuperMoodTime");
				PlayerPrefs.DeleteKey(gameController.GirlName + "TrystTime");
				PlayerPrefs.DeleteKey(gameController.GirlName + "TrystTimeIn");
				PlayerPrefs.DeleteKey(gameController.GirlName + "TrystTimeOut");

				Debug.LogWarning("Начинаем подсчет времени в отличном настроении заново");
			}
		}
	}
}
