/*
 * Runs the daily bonus balloon gacha. On Start it works out the visit streak from a stored
 * timestamp and refills regular tickets from triesCount. Each round then spends a ticket of the
 * chosen type and spawns balloons. Ticket counts live in PlayerPrefs, and their setters refresh
 * the labels and the total marker. Reading PrizePrefab rolls a weighted prize into currentPrize,
 * which ShootBaloon's delayed WindowPrizeShow, AddBonus and BasketPosition then read, so the prize
 * must be rolled before the shot. gachaType, set by the Press buttons, selects the prefabs, prize
 * table, price and currency for every later step.
 */
using UnityEngine;
using System.Collections.Generic;
using Core;
using System;
using UnityEngine.UI;

public class EveryDayBonus : MonoBehaviour
{

	[HideInInspector]
	public bool CanShoot = true;

	[HideInInspector]
	public int MoodMiniGameFactor;

	[HideInInspector]
	public int Discount;

	[SerializeField]
	private GameObject windowGame;

	[SerializeField]
	private GameObject windowPrize;

	[SerializeField]
	private GameObject windowBuyTickets;

	[SerializeField]
	private GameObject prefabBaloonRegular;

	[SerializeField]
	private GameObject prefabBaloonVip;

	[SerializeField]
	private GameObject prefabBaloonPremium;

	[SerializeField]
	private Purchaser purchaser;

	[SerializeField]
	private Button buttonStart;

	[SerializeField]
	private Text textTriesCount;

	[SerializeField]
	private Text textTriesCountRegular;

	[SerializeField]
	private Text textTriesCountVip;

	[SerializeField]
	private Text textTriesCountPremium;

	[SerializeField]
	private Text textPrizeTitle;

	[SerializeField]
	private Text textPrizeDescription;

	[SerializeField]
	private Text textCountMarker;

	[SerializeField]
	private WishIndicator wishIndicatorFood;

	[SerializeField]
	private WishIndicator wishIndicatorCosmetic;

	[SerializeField]
	private WishIndicator wishIndicatorShampoo;

	[Tooltip( "Количество попыток в день" )]
	[SerializeField]
	private int[] triesCount;

	[Tooltip( "Цена билетов" )]
	[SerializeField]
	private Text windowBuyPriceIndicator;

	[SerializeField]
	private Text windowBuyCountIndicator;

	[SerializeField]
	private EdbPropetries[] edbsPropetries;

	[SerializeField]
	private EdbPropetries[] prizesRegular;

	[SerializeField]
	private EdbPropetries[] prizesVip;

	[SerializeField]
	private EdbPropetries[] prizesPremium;

	[SerializeField]
	private DayIndicator[] dayIndicators;

	private GameController gameController;

	private InterfaceLocalization interfaceLocalization;

	[SerializeField]
	private Rect border = new Rect();

	private List<GameObject> baloons = new List<GameObject>();

	private string keyNameRegular = "GachaRegular";

	private string keyNameVip = "GachaVip";

	private string keyNamePremium = "GachaPremium";

	[SerializeField]
	private int everyday;

	private int currentPrize;

	private int countRegular;

	private int countVip;

	private int countPremium;

	[HideInInspector]
	public  bool IsPlaying;

	[SerializeField]
	private WindowBuySettings[] windowBuySettings;

	private int buyCount = 1;

	private int gachaType;

	/// <summary>
	/// The getter reads PlayerPrefs directly and returns 0 when the key is absent, ignoring the
	/// countRegular field. The setter saves the value, updates the label and refreshes the total
	/// marker. CountVip and CountPremium follow the same pattern.
	/// </summary>
	public int CountRegular
	{
		get
		{
			return PlayerPrefs.GetInt( keyNameRegular );
		}
		set
		{
			countRegular = value;
			PlayerPrefs.SetInt( keyNameRegular , countRegular );
			textTriesCountRegular.text = countRegular.ToString();
			SetCountMarker();
		}
	}

	private int CountVip
	{
		get
		{
			return PlayerPrefs.GetInt( keyNameVip );
		}
		set
		{
			countVip = value;
			PlayerPrefs.SetInt( keyNameVip , countVip );
			textTriesCountVip.text = countVip.ToString();
			SetCountMarker();
		}
	}

	private int CountPremium
	{
		get
		{
			return PlayerPrefs.GetInt( keyNamePremium );
		}
		set
		{
			countPremium = value;
			PlayerPrefs.SetInt( keyNamePremium , countPremium );
			textTriesCountPremium.text = countPremium.ToString();
			SetCountMarker();
		}
	}

	/// <summary>
	/// The setter recomputes the price label as the unit price of the current gachaType times the
	/// count, e.g. price 50 and count 3 shows 150. gachaType must be a valid windowBuySettings
	/// index.
	/// </summary>
	private int BuyCount
	{
		get
		{
			return buyCount;
		}
		set
		{
			buyCount = value;
			windowBuyPriceIndicator.text = ( windowBuySettings[ gachaType ].Price * buyCount ).ToString();
			windowBuyCountIndicator.text = buyCount.ToString();
		}
	}

	[SerializeField]
	private int countTries;

	public int CountTries
	{
		get
		{
			return countTries;
		}
		set
		{
			countTries = value;
			textTriesCount.text = countTries.ToString();
		}
	}

	/// <summary>
	/// Shows the sum of all three ticket counts, or an empty label when that sum is zero.
	/// </summary>
	private void SetCountMarker()
	{
		var _value = CountRegular + CountVip + CountPremium;
		textCountMarker.text = ( _value > 0 ) ? _value.ToString() : string.Empty;
	}

	private void Start()
	{
		Init();
	}

	private void Init()
	{
		gameController = FindObjectOfType<GameController>();
		purchaser = FindObjectOfType<Purchaser>();
		interfaceLocalization = FindObjectOfType<InterfaceLocalization>();

		if( PlayerPrefs.HasKey( "EDB_LastVisit" ) )
		{
			// Seconds since the Unix epoch in UTC. Subtracting the local hour, minute and second
			// gives the start-of-today boundary that the last visit is compared against.
			int _timestamp = ( int )( DateTime.UtcNow - new DateTime( 1970, 1, 1 ) ).TotalSeconds;
			var _hourToSeconds = DateTime.Now.Hour * 3600;
			var _minuteToSeconds = DateTime.Now.Minute * 60;
			var _second = DateTime.Now.Second;
			// _today means the last visit came after that boundary; _yesterday means it fell
			// within the 86400 seconds before it. E.g. with boundary B, a visit at B-3600 counts
			// as yesterday and one at B-90000 as neither.
			var _today = ( _timestamp - _hourToSeconds - _minuteToSeconds - _second) < PlayerPrefs.GetInt( "EDB_LastVisit" );
			var _yesterday = ( !_today ) && ( _timestamp - ( DateTime.Now.Hour * 3600 ) - ( DateTime.Now.Minute * 60 ) - DateTime.Now.Second - 86400 ) < PlayerPrefs.GetInt( "EDB_LastVisit" );

			if( _yesterday )
			{
				// The stored streak is incremented before clamping, so EDB_Evereday may grow past
				// the table while everyday stays a valid index. E.g. a stored 9 with seven entries
				// gives everyday 6.
				everyday = PlayerPrefs.GetInt( "EDB_Evereday" ) + 1;
				PlayerPrefs.SetInt( "EDB_Evereday", everyday );
				everyday = Mathf.Clamp(everyday , 0, triesCount.Length - 1);
				// The assignment replaces any remaining regular tickets with that day's allowance
				// rather than adding to them.
				CountRegular = triesCount[ everyday ];
			}

			if( _today )
			{
				everyday = Mathf.Clamp(PlayerPrefs.GetInt( "EDB_Evereday" ), 0, triesCount.Length - 1);
			}

			// A gap of more than a day resets the streak to day 0 and grants that day's allowance.
			if( ( !_today ) && ( !_yesterday ) )
			{
				Debug.LogWarning("Прошлый визит был давнее чем вчера");
				PlayerPrefs.SetInt("EDB_Evereday", 0);
				everyday = 0;
				CountRegular = triesCount[ everyday ];
			}

			SetCountMarker();
            wishIndicatorFood.Start();
            wishIndicatorCosmetic.Start();
            wishIndicatorShampoo.Start();
        }
		else
		{
			// On first launch no tickets are granted and the wish indicators are not started here.
			// The timestamp below is still saved, so the next launch takes one of the branches
			// above.
			Debug.LogWarning( "Прошлый визит не был" );
		}

		// Saved on every launch, so opening twice on the same day hits the _today branch and
		// grants nothing.
		int _time = ( int )( DateTime.UtcNow - new DateTime( 1970, 1, 1 ) ).TotalSeconds;
		PlayerPrefs.SetInt( "EDB_LastVisit" , _time );
	}

	private void ShowButton( bool _state )
	{
		buttonStart.gameObject.SetActive( _state );
	}

	private void ShowGame()
	{
		IsPlaying = true;
		windowGame.SetActive( true );

		// Highlights only the indicator matching the clamped streak day and shows the passive
		// state on the rest.
		for( int i = 0 ; i < dayIndicators.Length ; i++ )
		{
			dayIndicators[i].Active.SetActive( ( i == everyday ) );
			dayIndicators[i].Passive.SetActive( !( ( i == everyday ) ) );
		}

		textTriesCountRegular.text = CountRegular.ToString();
		textTriesCountVip.text = CountVip.ToString();
		textTriesCountPremium.text = CountPremium.ToString();
	}

	private void CreateBaloon()
	{
		// border.width and border.height are used as the upper x and y limits of the random range,
		// not as sizes.
		float _x = UnityEngine.Random.Range( border.x , border.width );
		float _y = UnityEngine.Random.Range( border.y , border.height );
		Vector3 position = new Vector3( _x , _y , 0 );

		GameObject _prefab = null;

		if( gachaType == 0 ) { _prefab = prefabBaloonRegular; }
		if( gachaType == 1 ) { _prefab = prefabBaloonVip; }
		if( gachaType == 2 ) { _prefab = prefabBaloonPremium; }

		var _edbObject = Instantiate( _prefab , position , Quaternion.identity );
		var _baloonGacha = _edbObject.GetComponent<BaloonGacha>();
		_baloonGacha.EveryDayBonus = this;
		// Tracked so ClearBaloons can destroy it, and so the Press methods refuse a new round
		// while any balloon remains.
		baloons.Add( _edbObject );
	}

	private void ClearBaloons()
	{
		foreach( var item in baloons )
		{
			Destroy( item );
		}

		baloons.Clear();
	}

	public void PressStartGame()
	{
		ShowGame();
	}

	public void PressRegular()
	{
		// A new round starts only once the list is empty, which happens in PressOk after the last
		// try or in PressExit.
		if( baloons.Count == 0 )
		{
			// Set even without a ticket, so the buy window shows the matching price and currency.
			gachaType = 0;

			if( CountRegular > 0 )
			{
				ClearBaloons();
				CountRegular -= 1;
				// A regular round gives one shot at three balloons; VIP gives two shots at six and
				// premium three at nine.
				CountTries = 1;

				for( int i = 0 ; i < 3 ; i++ )
				{
					CreateBaloon();
				}
			}
			else if( CountTries == 0 )
			{
				// Reached only when this type has no tickets and no shots are pending.
				ShowWindowBuyTickets();
			}
		}
		else
		{
			return;
		}
	}

	public void PressVip()
	{
		if( baloons.Count == 0 )
		{
			gachaType = 1;

		    if( CountVip > 0 )
			{
				ClearBaloons();
				CountVip -= 1;
				CountTries = 2;

				for( int i = 0 ; i < 6 ; i++ )
				{
					CreateBaloon();
				}
			}
			else if( CountTries == 0 )
			{
				ShowWindowBuyTickets();
			}
		}
		else
		{
			return;
		}
	}

	public void PressPremium()
	{
		if( baloons.Count == 0 )
		{
			gachaType = 2;

		    if( CountPremium > 0 )
			{
				ClearBaloons();
				CountPremium -= 1;
				CountTries = 3;
				for( int i = 0 ; i < 9 ; i++ )
				{
					CreateBaloon();
				}
			}
			else if( CountTries == 0 )
			{
				ShowWindowBuyTickets();
			}
		}
		else
		{
			return;
		}
	}

	public void PressRegButton()
	{
		int _time = ( int )( DateTime.UtcNow - new DateTime( 1970, 1, 1 ) ).TotalSeconds;
		// Backdates the last visit by a day, so the next Init on the same day takes the yesterday
		// branch and advances the streak.
		PlayerPrefs.SetInt( "EDB_LastVisit" , _time - 86400 );
	}

	public void PressOk()
	{
		// Balloons stay while shots are left, so the player keeps shooting at the same set.
		if( CountTries == 0 )
		{
			ClearBaloons();
		}

		CanShoot = true;

		// Hides the icons of the current type's prize table that WindowPrizeShow turned on.
		foreach( var item in getPrizes )
		{
			item.Icon.SetActive( false );
		}

		windowPrize.SetActive( false );
	}

	public void PressBuyGachaOk()
	{
		if( gachaType == 0 ) { BuyRegular(); }
		if( gachaType == 1 ) { BuyVip(); }
		if( gachaType == 2 ) { BuyPremium(); }
		windowBuyTickets.SetActive( false );
	}

	public void PressAdd()
	{
		if( gachaType != 2 )
		{
			// Raises the count only if the currency covers one more ticket. E.g. with price 100,
			// gold 250 and count 2, the count stays at 2 because 300 exceeds 250. Premium is paid
			// in diamonds, the other types in gold.
			if( purchaser.Gold >= ( windowBuySettings[ gachaType ].Price * ( BuyCount + 1 ) ) ) { BuyCount += 1; }
		}
		else
		{
			if( purchaser.Diamond >= ( windowBuySettings[ gachaType ].Price * ( BuyCount + 1 ) ) ) { BuyCount += 1; }
		}
	}

	public void PressRemove()
	{
		if( BuyCount > 1 ) { BuyCount -= 1; }
	}

	public void PressExit()
	{
		windowGame.SetActive( false );
		windowPrize.SetActive( false );

		ClearBaloons();

		CountTries = 0;

		BuyCount = 1;
	}

	private void ShowWindowBuyTickets()
	{
		windowBuyTickets.SetActive( true );

		// Resets the quantity; the price line below writes the same single-ticket price.
		BuyCount = 1;

		windowBuyPriceIndicator.text = windowBuySettings[gachaType].Price.ToString();

		// windowBuySettings needs at least three entries, one per gacha type, and only the current
		// type's panel stays visible.
		for( int i = 0 ; i < 3 ; i++ )
		{
			windowBuySettings[i].Ui.SetActive( ( i == gachaType ) );
		}
	}

	public void BuyRegular()
	{
		// Charges price times quantity; on success the ticket setter persists the new count.
		if( purchaser.Gold >= ( windowBuySettings[0].Price * BuyCount ) )
		{
			purchaser.Gold -= ( windowBuySettings[0].Price * BuyCount );
			CountRegular += BuyCount;
		}
		else
		{
			purchaser.ShowWindowNoMoney();
		}
	}

	public void BuyVip()
	{
		if( purchaser.Gold >= ( windowBuySettings[1].Price * BuyCount ) )
		{
			purchaser.Gold -= ( windowBuySettings[1].Price * BuyCount );
			CountVip += BuyCount;
		}
		else
		{
			purchaser.ShowWindowNoMoney();
		}
	}

	public void BuyPremium()
	{
		Debug.LogWarning( "BuyPremium()" );

		if( purchaser.Diamond >= ( windowBuySettings[ 2 ].Price * BuyCount ) )
		{
			Debug.LogWarning( "BuyPremium() purchaser.Diamond >= windowBuySettings[gachaType].Price * BuyCount" );

			purchaser.Diamond -= ( windowBuySettings[ 2 ].Price * BuyCount );
			CountPremium += BuyCount;
		}
		else
		{
			purchaser.ShowWindowNoMoney();
		}
	}

	private int bonusId
	{
		get
		{
			var _prizes = getPrizes;
			int _totalWeight = 0;

			foreach( var item in _prizes )
			{
				if( !item.Ban ) { _totalWeight += item.Weight; }
			}

			// Integer Range returns a value in [0, total), e.g. weights 5, 3, 2 give a roll from 0
			// to 9.
			float _randomWeight = UnityEngine.Random.Range( 0 , _totalWeight );

			int _readyPosition = 0;
			int _cummulativeWeight = 0;
			// Walks the cumulative weights to the first entry that exceeds the roll. With weights
			// 5, 3, 2 and a roll of 6, the sums are 5 then 8, which picks index 1. Banned entries
			// add nothing, so they can't be picked, and if every entry is banned the result stays
			// 0.
			for( int i = 0 ; i < _prizes.Length ; i++ )
			{
				if( !_prizes[i].Ban ) { _cummulativeWeight += _prizes[i].Weight; }
				if( _cummulativeWeight > _randomWeight )
				{
					_readyPosition = i;
					break;
				}
			}

			return _readyPosition;
		}
	}

	private EdbPropetries[] getPrizes
	{
		get
		{
			// Regular is the default for any gachaType other than 1 or 2.
			var _prizes = prizesRegular;

			if( gachaType == 1 ) { _prizes = prizesVip; }

			if( gachaType == 2 ) { _prizes = prizesPremium; }

			return _prizes;
		}
	}

	private void WindowPrizeShow()
	{
		var _prizes = getPrizes;
		windowPrize.SetActive( true );

		textPrizeTitle.text = interfaceLocalization.GetWords( _prizes[ currentPrize ].TitleId );
		textPrizeDescription.text = interfaceLocalization.GetWords( _prizes[ currentPrize ].DescriptionId );

		for( int i = 0 ; i < _prizes.Length ; i++ )
		{
			_prizes[i].Icon.SetActive( ( currentPrize == i ) );
		}

		AddBonus();
	}

	private void AddBonus()
	{
		var _prizes = getPrizes;

		// Any positive BanSteps bans the prize, removing it from later draws in bonusId.
		if( _prizes[ currentPrize ].BanSteps > 0 ) { _prizes[ currentPrize ].Ban = true; }

		// Each reward type adds Count to a different target: currencies or discount on the
		// purchaser, mood on the game controller, the ticket counters, or a wish indicator.
		if( _prizes[currentPrize].EveryDayBonusType == EveryDayBonusType.Gold )
		{
			Debug.LogWarning( "Prize coins: " + _prizes[currentPrize].Count );
			purchaser.Gold += _prizes[currentPrize].Count;
		}

		if( _prizes[currentPrize].EveryDayBonusType == EveryDayBonusType.MoodMiniGame )
		{
			MoodMiniGameFactor += _prizes[currentPrize].Count;
		}

		if( _prizes[currentPrize].EveryDayBonusType == EveryDayBonusType.Mood )
		{
			gameController.GirlMood += _prizes[currentPrize].Count;
			Debug.LogWarning( "Prize mood: " + _prizes[currentPrize].Count );
		}

		if( _prizes[currentPrize].EveryDayBonusType == EveryDayBonusType.Discount )
		{
			purchaser.Discount += _prizes[currentPrize].Count;
			Debug.LogWarning( "Prize discount: "+_prizes[currentPrize].Count );

		}

		if( _prizes[currentPrize].EveryDayBonusType == EveryDayBonusType.TicketGachaRegular )
		{
			CountRegular += _prizes[currentPrize].Count;
		}

		if( _prizes[currentPrize].EveryDayBonusType == EveryDayBonusType.TicketGachaVip )
		{
			CountVip += _prizes[currentPrize].Count;
		}

		if( _prizes[currentPrize].EveryDayBonusType == EveryDayBonusType.TicketGachaPremium )
		{
			CountPremium += _prizes[currentPrize].Count;
		}

		if( _prizes[currentPrize].EveryDayBonusType == EveryDayBonusType.Diamond )
		{
			purchaser.Diamond += _prizes[currentPrize].Count;
		}

		if( _prizes[currentPrize].EveryDayBonusType == EveryDayBonusType.Food )
		{
			wishIndicatorFood.AddValue( _prizes[currentPrize].Count );
		}

		if( _prizes[currentPrize].EveryDayBonusType == EveryDayBonusType.Cosmetic )
		{
			wishIndicatorCosmetic.AddValue( _prizes[currentPrize].Count );
		}

		if( _prizes[currentPrize].EveryDayBonusType == EveryDayBonusType.Shampoo )
		{
			wishIndicatorShampoo.AddValue( _prizes[currentPrize].Count );
		}
	}

	public GameObject PrizePrefab
	{
		get
		{
			var _prizes = getPrizes;
			// Every read rolls a new prize and overwrites currentPrize.
			currentPrize = bonusId;
			return _prizes[currentPrize].PrizePrefab;
		}
	}

	public void ShootBaloon()
	{
		CountTries -= 1;
		// Called by name after two seconds, so renaming WindowPrizeShow breaks the call without a
		// compile error. CanShoot stays false until PressOk.
		Invoke( "WindowPrizeShow" , 2 );
		CanShoot = false;
	}

	public Transform BasketPosition
	{
		get
		{
			var _prizes = getPrizes;
			// Uses the prize rolled by the most recent PrizePrefab read.
			return _prizes[currentPrize].BasketPosition;
		}
	}
}

namespace Core
{
	/// <summary>
	/// Serializable data classes edited in the Inspector; RoomPropetries defaults to three price
	/// entries and three good-mood times.
	/// </summary>
	[System.Serializable]
	public class RoomPropetries
	{
		public string RoomName = string.Empty;
		public GameObject buttonPrefab;
		public string BundleName = string.Empty;
		public int[] Price = { 750 , 750 , 750 };
		public float[] TimeGoodMoodForOpen = new float[3];
	}

	[System.Serializable]
	public class Regimes
	{
		public string regimName = "Everyday";
		public GirlsRegime[] regimes;
	}

	[System.Serializable]
	public class GirlsRegime
	{
		public string regimName = "Naoko";
		public GirlRegime[] girlsRegimes;
	}

	[System.Serializable]
	public class GirlRegime
	{
		public float Hour;
		public string RoomName = string.Empty;
	}
}
