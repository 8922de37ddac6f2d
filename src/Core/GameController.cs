/*
 * Keeps one persistent controller alive across scenes that holds the player's language, audio,
 * weather and room state, and tracks the current girl's mood and three needs in PlayerPrefs. Room
 * choice follows a daily schedule taken from regimes[CurrentRegime], indexed by GirlName parsed as
 * an integer. On each scene load after a long enough gap, CountWishes applies the offline decay to
 * mood and needs, collects hearts left in past rooms and stores the new last-visit time. While the
 * game runs, four self-restarting coroutines lower mood and raise need-consumption events at
 * intervals derived from configurator. Mood changes go through GirlMood, which applies the
 * booster, clamps the value, raises events and saves it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Core
{
	/// <summary>
	/// Start destroys any second copy, so only one instance survives across scene loads. Most
	/// members read GirlName as a numeric index into regimes, configurator and room price arrays.
	/// </summary>
	public class GameController : MonoBehaviour
	{
		#region поля из инспектора	
		[SerializeField] private Configurator configurator;
		[SerializeField] private GameObject languageScreen;
		/// <summary>
		/// Schedule tables; every lookup uses index CurrentRegime, then the girl index, then
		/// girlsRegimes ordered by Hour.
		/// </summary>
		public Regimes[] regimes;

		/// <summary>
		/// Unix seconds of the last stored visit, written by CountWishes and OnApplicationQuit.
		/// </summary>
		[SerializeField]
		private int lastVisitTime;
		/// <summary>
		/// Seconds away since the last visit, minus the current session time, computed in
		/// CountWishes.
		/// </summary>
		[SerializeField]
		private int afterLastVisitTime;

		public  RoomPropetries[] roomPropetries;
		#endregion

		#region Объявление UnityActions (+интерфейсных методов)
		public event Action ChangeLanguage;
		public event Action OnChangeMusicVolume;
		public event Action<float> OnAddMood;
		public event Action<float> OnChangeMood;
		public event Action<float> OnConsumptionFood;
		public event Action<float> OnConsumptionCosmetic;
		public event Action<float> OnConsumptionShampoo;
		#endregion

		#region свойства и их закрытые (обязательные по формату) поля
		/// <summary>
		/// Walks the schedule in order and keeps the room of the last entry whose Hour is not later
		/// than now; e.g. entries at 8, 12 and 20 with time 13.5 give the 12 entry's room. Before
		/// the first entry, the previous folderName is kept. A bought outing overrides the schedule
		/// with the stored visit room. Any change reloads the dialogue CSV.
		/// </summary>
		public string FolderName {
			get {
				string lastRoom = folderName;
				float theCurrentTime = System.DateTime.Now.Hour + System.DateTime.Now.Minute / 60.0f + System.DateTime.Now.Second / 3600.0f;

				//_output если куплен выход в свете
				if (IsVisitHasBought) {
					folderName = PlayerPrefs.GetString(GirlName+"VisitRoom");

					if (folderName != lastRoom) {
						UpdateCsv ();
					}
					return folderName;
				}

				foreach (GirlRegime regime in regimes[CurrentRegime].regimes[int.Parse(GirlName)].girlsRegimes) {
					if (theCurrentTime < regime.Hour) {
						break;
					}
					folderName = regime.RoomName;
				}

				if (folderName != lastRoom) {
					UpdateCsv ();
				}
				return folderName;
			}
		}

		public bool IsVisitHasBought
		{
			get{
                // The stored timeout is in Unix seconds; a missing key reads as 0, so the result
                // is false.
                return (PlayerPrefs.GetInt(GirlName + "VisitTimeOut") > (Int32)(System.DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
			}
		}

		/// <summary>
		/// Leaves OpenedRoomInRegime at the index of the last entry whose Hour is strictly before
		/// now, or unchanged if none is. `next` is declared inside the loop, so it never stops a
		/// later match.
		/// </summary>
		public void SetCurrentRoom(){
			float time = System.DateTime.Now.Hour + System.DateTime.Now.Minute / 60.0f + System.DateTime.Now.Second / 3600.0f;

			for (int i = 0; i < regimes[CurrentRegime].regimes[int.Parse(GirlName)].girlsRegimes.Length; i++) {
				GirlRegime row = regimes [CurrentRegime].regimes [int.Parse (GirlName)].girlsRegimes [i];
				bool next = false;

				if (time > row.Hour && !next) {
					OpenedRoomInRegime = i;
					next = true;
				}
			}
		}

        /// <summary>
        /// Returns the index of the last button whose TimeIn..TimeOut window strictly contains the
        /// current hour, or 0 if none does. It needs a Room object in the scene.
        /// </summary>
        public int GetCurrentButtonNumber {
			get {
				float time = System.DateTime.Now.Hour + System.DateTime.Now.Minute / 60.0f + System.DateTime.Now.Second / 3600.0f;
				int counter = 0; //_output номер кнопки для фокуса
				int output = 0;

				RegimeScroll _regimeScroll = FindObjectOfType<Room>().GetRegimeScroll;
				foreach (GameObject button in _regimeScroll.buttons) {
					ButtonRoom _buttonRoom = button.GetComponent<ButtonRoom> ();
					if (time > _buttonRoom.TimeIn && time < _buttonRoom.TimeOut) {
						output = counter;
						Debug.LogWarning ("_output найден " + counter + "; time in: " + _buttonRoom.TimeIn);
					}
					counter++;
				}
					
				Debug.LogWarning ("_output: " + output);
				Debug.LogWarning ("_regimeScroll.buttons: " + _regimeScroll.buttons.Count);
				return output;
			}
		}

		/// <summary>
		/// With entries at 8, 12 and 20: at 7 it returns the 8 room, and at 13.5 or 21 it returns
		/// the last room. The loop skips the last entry, which is the default.
		/// </summary>
		public string NextRoom() {
			string nextRoom = string.Empty;
			float theCurrentTime = System.DateTime.Now.Hour + System.DateTime.Now.Minute / 60.0f + System.DateTime.Now.Second / 3600.0f;
			GirlRegime[] _girlRegimes = regimes [CurrentRegime].regimes [int.Parse (GirlName)].girlsRegimes;
			nextRoom = _girlRegimes [_girlRegimes.Length - 1].RoomName;

			for (int i = 0; i < _girlRegimes.Length-1; i++) {
				if (theCurrentTime < _girlRegimes [i].Hour) {
					return _girlRegimes [i].RoomName;
				}
			}
			return nextRoom;
		}

		/// <summary>
		/// Seconds until the next entry starts. For Hour 12 at 10:30:15 this is 2*3600-1800-15 =
		/// 5385. Seconds are left out of the comparison but included in the subtraction.
		/// </summary>
		public float TimeToNextRoom {
			get{
				float theCurrentTime = System.DateTime.Now.Hour + System.DateTime.Now.Minute / 60.0f;
				GirlRegime[] _girlRegimes = regimes [CurrentRegime].regimes [int.Parse (GirlName)].girlsRegimes;
				float result = 0;

				for (int i = 0; i < _girlRegimes.Length; i++) {
					if (theCurrentTime < _girlRegimes [i].Hour) {
						result = (_girlRegimes [i].Hour-System.DateTime.Now.Hour)*3600-System.DateTime.Now.Minute*60-System.DateTime.Now.Second;
						return result;
					}
				}
				// No entry remains today, so this counts to 23:59:59 and then adds the first
				// entry's hour. At 21:00:00 with a first hour of 8 it gives 7200+3540+59+28800 =
				// 39599.
				result = (23-System.DateTime.Now.Hour) * 3600 + (59-System.DateTime.Now.Minute) * 60 + 59-System.DateTime.Now.Second + regimes [CurrentRegime].regimes [int.Parse (GirlName)].girlsRegimes [0].Hour * 3600;
				return result;
			}
		}

		/// <summary>
		/// Sums and deletes the heart counts stored under GirlName+RoomName for schedule entries
		/// whose hour fell inside the time away. The last schedule entry is never checked. Each key
		/// is deleted once it is read, so hearts are counted only once.
		/// </summary>
		public int GetBaloons(){
            float theCurrentTime = System.DateTime.Now.Hour + System.DateTime.Now.Minute / 60.0f + System.DateTime.Now.Second / 3600.0f;
			int heartCount = 0;

			// Hours away are measured up to the start of this session: the seconds already played
			// (Time.time) are taken off.
			float timeSeconds = (Int32)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds - PlayerPrefs.GetInt ("LastVisit"+GirlName)-(int)Time.time;
			float timeLasVisitDifference = timeSeconds / 3600.0f;

            Debug.Log("Время с прошлого запуска: " + timeLasVisitDifference + "ч");

			for (int i = 0; i < regimes[CurrentRegime].regimes[int.Parse(GirlName)].girlsRegimes.Length-1; i++) {
				float regimeHour = regimes [CurrentRegime].regimes [int.Parse(GirlName)].girlsRegimes [i].Hour;


				// Time away does not reach back past midnight. E.g. now 14 and 3 hours away gives
				// the window 11..14, so an entry at 12 counts. The current room is skipped, and
				// the FolderName read here can itself trigger a CSV reload.
				if (theCurrentTime - timeLasVisitDifference > 0) {
					if (regimeHour > theCurrentTime - timeLasVisitDifference && regimeHour < theCurrentTime) {
						string heartsKey = GirlName + regimes [CurrentRegime].regimes [int.Parse(GirlName)].girlsRegimes [i].RoomName;
						if (PlayerPrefs.HasKey (heartsKey) && heartsKey != GirlName + FolderName) {
							heartCount += PlayerPrefs.GetInt (heartsKey);
                            Debug.Log("Найдено " + PlayerPrefs.GetInt (heartsKey)+" сердечек в "+heartsKey);
							PlayerPrefs.DeleteKey (heartsKey);
						}
					}
				} else if (regimeHour < theCurrentTime || regimeHour > 24 + theCurrentTime - timeLasVisitDifference) {
					string heartsKey = GirlName + regimes [CurrentRegime].regimes [int.Parse(GirlName)].girlsRegimes [i].RoomName;

					if (PlayerPrefs.HasKey (heartsKey)) {
						heartCount += PlayerPrefs.GetInt (heartsKey);
                        Debug.Log("Найдено " + PlayerPrefs.GetInt (heartsKey)+" сердечек в "+heartsKey);
						PlayerPrefs.DeleteKey (heartsKey);
					}
				}
			}

            Debug.Log("GetBaloons() Итого: найдено " + heartCount+" сердечек");
			return heartCount;
		}

		public int CurrentRegime{
			get{
                // Fixed at 1, so regimes must hold at least two elements.
                return 1;
			}
		}


		/// <summary>
		/// The setter writes to thisAudioSource, which is only assigned in Start.
		/// </summary>
		public float VolumeMusic {
			set {
				volumeMusic = value;
				thisAudioSource.volume = volumeMusic;
			}
			get {
				return volumeMusic;
			}
		}
		/// <summary>
		/// Asks the GirlWords object, if one exists, to switch to the CSV for GirlName+folderName.
		/// </summary>
		void UpdateCsv() {
			GirlWords words = FindObjectOfType<GirlWords> ();
			if (words != null) {
				words.ChangeCsv (GirlName + folderName);
			}
		}

		#region ****mood управление
		/// <summary>
		/// When the value rises and a mood booster is active, the rise is doubled: old 100, new 150
		/// gives 200. OnAddMood gets the undoubled rise, and OnChangeMood gets the raw value passed
		/// in. The stored value is clamped to 0..999 and saved under GirlName+"Mood".
		/// </summary>
		public float GirlMood 
		{
			set {
				if (value > girlMood) {
					float addMood = Mathf.Clamp (value, 0, 999) - girlMood;
					OnAddMood?.Invoke (addMood);
				}
					
				if (BoosterMoodTime > 0 && value > girlMood) {
					girlMood = value * 2 - girlMood;
				} else {
					girlMood = value;
				}
				girlMood = Mathf.Clamp (girlMood, 0, 999);
				OnChangeMood?.Invoke (value);

				PlayerPrefs.SetFloat (GirlName + "Mood", girlMood);
			}
			get {
				return girlMood;
			}
		}
		#endregion

		#endregion

		#region Объявление методов и работа с ними
		//поля для выполнения метода ConsumptionMood, ConsumptionFood, ConsumptionCosmetic, ConsumptionShampoo
		private string folderName = "Room1";
		private float girlMood = 33;
		/// <summary>
		/// The multipliers (1..3) of the last wait in each need coroutine; each is passed out as
		/// the consumed amount when that wait ends.
		/// </summary>
		private int consumptionIntervalFood = 1, consumptionIntervalCosmetic = 1, consumptionIntervalShampoo = 1;

		private void Start ()
		{
			// GameObject.Find can return this object itself, so the name check compares the found
			// object with gameObject before destroying.
			if (GameObject.Find ("GameController") != null && GameObject.Find ("GameController") != gameObject) {
				Destroy (gameObject);
				return;
			}
			DontDestroyOnLoad (this);

			// While the "SecondBetaTest" marker is missing, all prefs and the cache are wiped once
			// and then the marker is set.
			if (!PlayerPrefs.HasKey ("SecondBetaTest")) {
				PlayerPrefs.DeleteAll ();
				Caching.ClearCache ();     
				PlayerPrefs.SetInt ("SecondBetaTest", 1);
			}


            if (PlayerPrefs.HasKey("MiniGame"))
            {
                PlayerPrefs.DeleteKey("MiniGame");
            }
            if (PlayerPrefs.HasKey("Work"))
            {
                PlayerPrefs.DeleteKey("Work");
            }
            if (PlayerPrefs.HasKey("WorkFromRegime"))
            {
                PlayerPrefs.DeleteKey("WorkFromRegime");
            }

            Debug.LogWarning("v1.74");

            #region язык и город
            if (PlayerPrefs.HasKey ("UserName")) {
				SetUserName(PlayerPrefs.GetString ("UserName"));
			}

			if (PlayerPrefs.HasKey("Language")){
				SetLanguage (PlayerPrefs.GetInt("Language"));
			} else {
				// With no saved language: 2 on Android and in the Windows editor, 1 elsewhere. The
				// ru-RU culture then forces 1, and the language screen is shown by scaling it to
				// one.
				int languageId = 2; //Rus =1; Eng = 2;

				if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor) {
                    languageId = 1;
				}

				//автоопределение языка игрока
				System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
				Debug.LogWarning ("CurrentLanguage (Culture): " + culture.Name);

				if (culture.ToString () == "ru-RU") {
					languageId = 1;
				}
				SetLanguage (languageId);
				languageScreen.transform.localScale = Vector3.one;
			}

			if (PlayerPrefs.HasKey ("LastWeather")) {
				WeatherPath = PlayerPrefs.GetString ("LastWeather");
			} else {
				WeatherPath = "Cloudly";
			}
			if (PlayerPrefs.HasKey ("SunSetHour")) {
				SunSetHour = PlayerPrefs.GetInt ("SunSetHour");
			}
			if (PlayerPrefs.HasKey ("SunRiseHour")) {
				SunRiseHour = PlayerPrefs.GetInt ("SunRiseHour");
			}
			// From here on, every scene load runs OnSceneLoaded, which is where CountWishes is
			// normally triggered.
			SceneManager.sceneLoaded += OnSceneLoaded;
			#endregion

			#region звук
			thisAudioSource = GetComponent<AudioSource> ();
			if (PlayerPrefs.HasKey ("VolumeMusic")) {
				VolumeMusic = PlayerPrefs.GetFloat ("VolumeMusic");
			}
			#endregion

			#region время первого захода в игру
			if (!PlayerPrefs.HasKey ("FirstStartTime")) {
				PlayerPrefs.SetInt ("FirstStartTime", (Int32)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds);
			}
			#endregion

			#region моменты изменения настроения и потребностей с течением времени
			// Each coroutine starts its next run itself, so these calls begin four endless chains.
			// Their first delays index configurator by GirlName at this point.
			StartCoroutine (ConsumptionMood (timeToNextConsumptionMood));
			StartCoroutine (ConsumptionFood (timeToNextConsumptionFood));
			StartCoroutine (ConsumptionCosmetic (timeToNextConsumptionCosmetic));
			StartCoroutine (ConsumptionShampoo (timeToNextConsumptionShampoo));
			#endregion
        }
		#region подсчет сердечек за прошлые посещения
		/// <summary>
		/// Must run with GirlName set. The order matters: seeding or decay first, then reading the
		/// mood back, then adding hearts through GirlMood (booster and events apply), and last
		/// saving LastVisit so the same gap is not counted again.
		/// </summary>
		public void CountWishes(){
            Debug.Log(" CountWishes()");
            afterLastVisitTime = (Int32)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds - PlayerPrefs.GetInt ("LastVisit" + GirlName) - (int)Time.time;
			// The integer division already drops partial hours, so a 90-minute gap gives 1.
			int hourDifference = Mathf.FloorToInt (afterLastVisitTime / 3600);
            Debug.Log("Время с прошлого запуска: " + hourDifference + " ч.");

            //otherConsumptions
            bool firstStart = !PlayerPrefs.HasKey (GirlName + "Mood");

            // A girl with no saved mood is seeded from configurator values. Both booster
            // timestamps are set to now, so both boosters read 0. The hour gap is set to zero, so
            // no decay is applied.
            if (firstStart) {
				int girlIndex = Convert.ToInt32 (GirlName);

				girlMood = configurator.GirlPropetries [girlIndex].StartMood;
				PlayerPrefs.SetFloat (GirlName + "Mood", GirlMood);
				PlayerPrefs.SetFloat (GirlName + "food", configurator.GirlPropetries [girlIndex].StartFood);
				PlayerPrefs.SetFloat (GirlName + "cosmetic", configurator.GirlPropetries [girlIndex].StartCosmetic);
				PlayerPrefs.SetFloat (GirlName + "shampoo", configurator.GirlPropetries [girlIndex].StartShampoo);

				//на случай если, пользователь заходил в игру, но не нажимал кнопку купить выход в свет
				if (!PlayerPrefs.HasKey ("RetsoobDlogEmit")) {
					PlayerPrefs.SetInt ("RetsoobDlogEmit", (Int32)(System.DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
				}
				if (!PlayerPrefs.HasKey ("RetsoobDoomEmit")) {
					PlayerPrefs.SetInt ("RetsoobDoomEmit",(Int32)(System.DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
				}

				hourDifference = 0;
				#region выдача бонуса за установку, если денег нет
				if (!PlayerPrefs.HasKey("Gold")) { 
					int addDiamond = 30;

					// Only granted when no Gold key exists yet; the two place IDs are derived from
					// the same amount.
					PlayerPrefs.SetInt("Gold", addDiamond);

					PlayerPrefs.SetInt("LastPlaceId", 12*addDiamond +1861);
					PlayerPrefs.SetInt("CurrentPlaceId", 14*addDiamond +1961);
				}
				#endregion
				Debug.LogWarning ("First start for "+GirlName);
			}


			if (hourDifference > 0) {
				string moodKey = GirlName + "Mood";

				if (PlayerPrefs.HasKey (moodKey)) {
					float mood = PlayerPrefs.GetFloat (moodKey);
					Debug.Log ("Настроение: " + mood+ ";  уменьшаем на: "+hourDifference*16);
					// Mood drops a flat 16 per hour away, clamped to 0..1000 (the setter clamps to
					// 999).
					mood -= hourDifference*16;

					mood = Mathf.Clamp (mood, 0, 1000);
					float need = 0;
					string[] needArray = {"food", "cosmetic", "shampoo"};
					int girlIndex = Convert.ToInt32 (GirlName);
					float[] speedFail = {configurator.GirlPropetries[girlIndex].FailFoodSpeed, configurator.GirlPropetries[girlIndex].FailCosmeticSpeed, configurator.GirlPropetries[girlIndex].FailShampooSpeed};
					float[] moodFail = { configurator.GirlPropetries[girlIndex].FailMoodForFoodSpeed, configurator.GirlPropetries[girlIndex].FailMoodForCosmeticSpeed, configurator.GirlPropetries[girlIndex].FailMoodForShampooSpeed};

					for (int i = 0; i < 3; i++) {
						if (PlayerPrefs.HasKey (GirlName + needArray [i])){
							need = PlayerPrefs.GetFloat (GirlName + needArray [i]);
						} else {
							Debug.LogError("! настроение д.б стартовое");
						}

						// A need that would reach zero stops at 0, and mood loses moodFail for
						// each hour after it ran out. E.g. need 10, speed 2, 8 hours: it ran out
						// after 5 hours, so mood drops by 3*moodFail. When the key is missing,
						// need keeps the previous need's value.
						if (need - hourDifference * speedFail [i] > 0) {
							need -= hourDifference * speedFail [i];
						}
						else {
							int differenceBeetween = hourDifference - (int)(need / speedFail [i]);
							need = 0;
							mood -= differenceBeetween * moodFail[i];
						}
						PlayerPrefs.SetFloat (GirlName + needArray [i], need);

						PlayerPrefs.SetFloat (moodKey, mood);
						Debug.Log ("настроение итоговое: " + PlayerPrefs.GetFloat (moodKey));
					}
				}
			}
			girlMood = PlayerPrefs.GetFloat(GirlName+"Mood");
			#region hearts
			int hartCounter = GetBaloons ();
			// The heart bonus is scaled by the mood band of the reloaded mood; the int cast
			// truncates it first.
			float multiplier = configurator.GirlPropetries[Convert.ToInt32(GirlName)].MoodPropetries[GirlMoodIndex((int) GirlMood)].MiniGameMoodFactor;
			GirlMood += hartCounter * multiplier;
			#endregion

			lastVisitTime = Convert.ToInt32((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
			PlayerPrefs.SetInt ("LastVisit"+GirlName, lastVisitTime);
		}
		#endregion



		/// <summary>
		/// currentButtonTime only accumulates here.
		/// </summary>
		private void Update(){
			currentButtonTime += Time.deltaTime;
        }

        private void OnDestroy(){
			SceneManager.sceneLoaded -= OnSceneLoaded;
		}
		void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
			// CountWishes runs only if the last visit is more than 600 seconds old or the girl has
			// no saved mood; otherwise only the saved mood is reloaded.
			if (PlayerPrefs.GetInt("LastVisit" + GirlName) < (Int32)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds - 60*10 || !PlayerPrefs.HasKey(GirlName + "Mood")) {
				CountWishes ();
			} else {
				girlMood = PlayerPrefs.GetFloat (GirlName + "Mood", girlMood);
			}
		}

		void OnApplicationQuit(){
            lastVisitTime = (Int32)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            PlayerPrefs.SetInt ("LastVisit" + GirlName, lastVisitTime);
			PlayerPrefs.SetFloat ("VolumeMusic", VolumeMusic);

			// SpendInApp keeps a running total of session seconds across all runs.
			float stat = PlayerPrefs.GetFloat ("SpendInApp");
			stat += Time.time;
			PlayerPrefs.SetFloat ("SpendInApp", stat);
		}

		//----------Пользователь
		public string UserName = string.Empty;
		public string GirlName = string.Empty;
		/// <summary>
		/// StartUserName records only the first name ever set, because it is written before
		/// UserName exists.
		/// </summary>
		public void SetUserName (string uName){
			UserName = uName;
			if (!PlayerPrefs.HasKey ("UserName")) {
				PlayerPrefs.SetString ("StartUserName", uName);
			}
			PlayerPrefs.SetString ("UserName", uName);
		}

        #region Room
        public void StartRoom ()
        {
            SetUserName (UserName);
            SceneManager.LoadScene("2_Rooms");
        }

        /// <summary>
        /// ClearScene writes LastVisit and Mood back, so those two keys exist again after the wipe.
        /// </summary>
        public void ClearReg(){
			PlayerPrefs.DeleteAll ();
			ClearScene ();
		}

		/// <summary>
		/// Destroys the named persistent objects and this controller, then reloads scene index 0,
		/// so a fresh controller starts there.
		/// </summary>
		public void ClearScene(){
			Destroy (GameObject.Find ("PushNotificator"));
			Destroy (GameObject.Find ("PluginController"));
			Destroy (GameObject.Find ("UnityGameObjectReceiver"));
			Destroy (GameObject.Find ("Localization"));


			PlayerPrefs.SetInt ("LastVisit" + GirlName, lastVisitTime);
			PlayerPrefs.SetFloat (GirlName + "Mood", GirlMood);

			Destroy (gameObject);
			UnityEngine.Caching.ClearCache ();
			SceneManager.LoadScene (0);
		}

		public void Reset ()
		{
			PlayerPrefs.DeleteAll ();
			UnityEngine.Caching.ClearCache ();     
			Application.Quit();
		}
		#endregion
		#region ****настройки приложения: язык
		public int CurrentLanguage = 1;
		/// <summary>
		/// The id is persisted and ChangeLanguage lets listeners refresh their text.
		/// </summary>
		public void SetLanguage(int languageId) {
			PlayerPrefs.SetInt ("Language", languageId);
			CurrentLanguage = languageId;
			ChangeLanguage?.Invoke ();
		}
		#endregion
		#region ****used
		//--------------offers
		#region BoosterGoldTime
		public int BoosterGoldTime {
			get {
				// Remaining booster seconds: the stored Unix end time minus now, never below 0; a
				// missing key gives 0.
				int output = PlayerPrefs.GetInt("RetsoobDlogEmit") - (Int32)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
				if (output < 0) {
					output = 0;
				}
				return output;
			}
		}

		#endregion

		#region BoosterMoodTime
		public int BoosterMoodTime {
			get {
				int output = PlayerPrefs.GetInt("RetsoobDoomEmit") - (Int32)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
				if (output < 0) {
					output = 0;
				}
				return output;
			}
		}
        #endregion

        #region GirlMoodIndex
        /// <summary>
        /// Splits mood into bands of 200: 450 gives 2, and 800 or more gives 4. It uses the same
        /// bands as the int overload.
        /// </summary>
        public int GirlMoodIndex() {
			float mood = GirlMood;
			if (mood < 200) {
				return 0;
			}
			if (mood < 400) {
				return 1;
			}
			if (mood < 600) {
				return 2;
			}
			if (mood < 800) {
				return 3;
			}
			return 4;
		}
        public int GirlMoodIndex(int _mood)
        {
            if (_mood < 200)
            {
                return 0;
            }
            if (_mood < 400)
            {
                return 1;
            }
            if (_mood < 600)
            {
                return 2;
            }
            if (_mood < 800)
            {
                return 3;
            }
            return 4;
        }
        #endregion

        #region LoadRoom
        /// <summary>
        /// If several entries share the name, the last match's bundle wins. With no match, an empty
        /// bundle name is still passed on. The load and UI refresh happen only if those objects
        /// exist in the scene.
        /// </summary>
        public void LoadRoom(string _roomName){
			PlayerPrefs.SetString ("SelectedRoom", _roomName);

			string loadingRoomName = string.Empty;
			foreach (RoomPropetries item in roomPropetries)
			{
				if(item.RoomName == _roomName)
				{
					loadingRoomName = item.BundleName;
				}
			}


			LoadBundle _loadBundle = FindObjectOfType<LoadBundle> ();
			if (_loadBundle != null) {
				_loadBundle.PressSelectRoom(loadingRoomName);
			}
			RoomUI _roomUI = FindObjectOfType<RoomUI> ();
			if (_roomUI != null) {
				_roomUI.SetRoomUI ();
			}
		}
        #endregion
        #region LangPrefix
        /// <summary>
        /// Ids outside 1..3 give an empty prefix.
        /// </summary>
        public string LangPrefix{
			get{
				string output = string.Empty;

				if (CurrentLanguage == 1) { output = "Rus"; }
				if (CurrentLanguage == 2) { output = "Eng"; }
				if (CurrentLanguage == 3) { output = "Chi"; }
				return output;
			}
		}
        #endregion

        #region IsRoomLocked
        /// <summary>
        /// Locked means a positive price for the current girl; unknown room names give false.
        /// </summary>
        public bool IsRoomLocked(string _roomName)
        {
            bool result = false;
            foreach (RoomPropetries item in roomPropetries)
            {
                if (item.RoomName == _roomName)
                {
                    result = item.Price[System.Convert.ToInt32(GirlName)]>0;
                }
            }
            return result;
        }
        #endregion
        #region TimeGoodMoodForOpenRoom
        /// <summary>
        /// Unknown room names give 0.
        /// </summary>
        public float TimeGoodMoodForOpenRoom(string _roomName)
        {
            float result = default(float);
            foreach (RoomPropetries item in roomPropetries)
            {
                if (item.RoomName == _roomName)
                {
                    result = item.TimeGoodMoodForOpen[System.Convert.ToInt32(GirlName)];
                }
            }
            return result;
        }
        #endregion

        #region Потребности прогресса и тайминги таймеров
        /// <summary>
        /// Уменьшение настроения в зависимости от времени
        /// </summary>
        /// <param name="_time">Время до следующего действия</param>
        IEnumerator ConsumptionMood(float _time){
			yield return new WaitForSeconds(_time);
			// Goes through the GirlMood setter, so each tick saves the mood and raises
			// OnChangeMood. The next delay is read again, so a band change alters the speed.
			GirlMood -= 1;
			StartCoroutine (ConsumptionMood (timeToNextConsumptionMood));
		}

        /// <summary>
        /// Параметры в зависимости от потребностей
		/// задержка зависит от момента времени
        /// </summary>
        /// <param name="_time">Время до следующего действия</param>
        IEnumerator ConsumptionFood(float _time){
			yield return new WaitForSeconds(_time);
			OnConsumptionFood?.Invoke(consumptionIntervalFood);
			// Range(1, 4) on ints yields 1, 2 or 3. That value sets the next wait and is the
			// amount reported when it ends.
			consumptionIntervalFood = UnityEngine.Random.Range (1, 4); 

			StartCoroutine (ConsumptionFood (timeToNextConsumptionFood *consumptionIntervalFood));
		} 

		/// <summary>
		/// Параметры в зависимости от потребностей
		/// задержка зависит от момента времени
		/// </summary>
		/// <param name="_time">Время до следующего действия</param>
		IEnumerator ConsumptionCosmetic(float _time){
			yield return new WaitForSeconds(_time);
			OnConsumptionCosmetic ?.Invoke (consumptionIntervalCosmetic);
			consumptionIntervalCosmetic = UnityEngine.Random.Range (1, 4); 

			StartCoroutine (ConsumptionCosmetic (timeToNextConsumptionCosmetic *consumptionIntervalCosmetic));
		}

		/// <summary>
		/// Параметры в зависимости от потребностей
		/// задержка зависит от момента времени
		/// </summary>
		/// <param name="_time">Время до следующего действия</param>
		IEnumerator ConsumptionShampoo(float _time){
			yield return new WaitForSeconds(_time);
			OnConsumptionShampoo?.Invoke (consumptionIntervalShampoo);
			consumptionIntervalShampoo = UnityEngine.Random.Range (1, 4); 

			StartCoroutine (ConsumptionShampoo (timeToNextConsumptionShampoo*consumptionIntervalShampoo));
		} 
		#endregion
		#region потребности через окончательную настройку
		#region настроение
		private float timeToNextConsumptionMood {
			get {
				// A fail speed below 1 falls back to 300 seconds. Otherwise the mood drops by one
				// FailSpeed times per hour.
				if (configurator.GirlPropetries [Convert.ToInt32 (GirlName)].MoodPropetries [GirlMoodIndex ()].FailSpeed < 1) {
					return 300;
				} else 
				{					
					return 3600 / configurator.GirlPropetries[Convert.ToInt32(GirlName)].MoodPropetries[GirlMoodIndex()].FailSpeed;
				}
			}
		}
		#endregion
		#region еда
		private float timeToNextConsumptionFood {
			get {
				if (configurator.GirlPropetries [Convert.ToInt32 (GirlName)].FailFoodSpeed < 1) {
					return 300;
				} else 
				{
					// This works out to 3600/(speed*5); a speed of 4 gives 180 seconds per base
					// interval.
					return 3600 / (configurator.GirlPropetries [Convert.ToInt32 (GirlName)].FailFoodSpeed * 10/2);
				}
			}
		}
		#endregion
		#region косметика
		private float timeToNextConsumptionCosmetic {
			get {
				if (configurator.GirlPropetries [Convert.ToInt32 (GirlName)].FailCosmeticSpeed < 1) {
					return 300;
				} else 
				{
					return 3600 / (configurator.GirlPropetries [Convert.ToInt32 (GirlName)].FailCosmeticSpeed*10/2);
				}
			}
		}
		#endregion
		#region шампунь
		private float timeToNextConsumptionShampoo {
			get {
				if (configurator.GirlPropetries [Convert.ToInt32 (GirlName)].FailShampooSpeed < 1) {
					// Shampoo's fallback is 600 seconds, unlike the 300 used by the other needs.
					return 600;
				} else 
				{
					return 3600 / (configurator.GirlPropetries [Convert.ToInt32 (GirlName)].FailShampooSpeed *10/2);
				}
			}
		}
		#endregion
		#endregion
		#endregion

		#endregion

		#region параметры из инспектора и потом переменные.
		private float volumeMusic = 0.2f;
		private AudioSource thisAudioSource;

		public string WeatherPath = string.Empty;
		public string CurrentWeatherDescription = string.Empty;
		public string City = string.Empty;
		public int CurrentTemperature = 10;
		public int SunSetHour = 20;
		public int SunRiseHour = 7;
		public float SoundVolume = 0.5f;
		private float currentButtonTime = 0.0f;
		public int ChibRoomInScroll = 0;

        #region speacialRoom
        /// <summary>
        /// Set by SetCurrentRoom to the schedule index of the current room.
        /// </summary>
        public int OpenedRoomInRegime = 0;
        public int OpenedRoomInScroll = 0;
        public int OpenedRoomZonaNumber = 0;
       #endregion
        #endregion
    }

}
