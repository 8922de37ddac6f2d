/*
 * Drives a girl's room screen. On Start it reads PlayerPrefs flags to choose between the regime
 * view and the room itself, and the room's weather and animation prefabs are loaded through
 * LoadBundle. The Talk, Hand, Tickle and Kiss buttons run a Roulette step and then either a spoken
 * line from the localized table or a question from the question CSV, whose answers feed back into
 * the mood. GirlSay plays the clip, and its length times the hiding of the mood panel, the
 * re-enabling of buttons and follow-up dialogs through Invoke. Per-girl PlayerPrefs timestamps
 * written by each action phrase keep greetings and exit-time requests from repeating within 30
 * minutes. When the girl is in another room, a GirlComeInRoom invoke keeps polling until she
 * arrives.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Core
{
	public class Room : MonoBehaviour
	{
		/// <summary>
		/// Indexed by (int)(GirlMood / 200), so a mood of 450 picks entry 2; the array must have an
		/// entry for every 200-point band the mood can reach.
		/// </summary>
		[SerializeField] private string[] backgroundNames;
		[SerializeField] private Purchaser purchaser;
		[SerializeField] private Tryst tryst;
		[SerializeField] private RoomUI roomUi;
		[SerializeField] private RegimeScroll regimeScroll;
		[SerializeField] private Visit visit;
		[SerializeField] private Roulette roulette;
		[SerializeField] private EveryDayBonus everyDayBonus;
		[SerializeField] private Text girlWords;
		[SerializeField] private Animator panelMoodAnimator;
		[SerializeField] private Animator shadowAnimator;
		[SerializeField] private LoaderCsv loadCsv;
		[SerializeField] private Button[] actionButtons;
		[SerializeField] private InteractionMenu actionsInteractionMenu;
		[SerializeField] private BaloonsController baloonsController;

		[SerializeField] private Text[] answerButtonsText;
		[SerializeField] private ActionPhrase[] actionPhrases;
		[SerializeField] private QuestionAndAnswersCsv questionAndAnswersCsv;
		[SerializeField] private GameObject questionAndAnswers;
		[SerializeField] private GameObject buttonExitQA;
		[SerializeField] private RectTransform answersContent;
		[SerializeField] private GameObject keyhole;
		[SerializeField] private GameObject heart;
		[SerializeField] private GameObject regime;
		[SerializeField] private GameObject windowWork;
		[SerializeField] private GameObject windowLetsPlay;
		[SerializeField] private ButtonUnlockRoom buttonUnlockRoom;
		[SerializeField] private GameObject[] hideInPreviewObjs;
		[SerializeField] private GameObject canvasPreview;

		private GameController gameController;
		private Configurator configurator;
		private GirlWords girlWordsLocalization;
		private GameObject currentAnimObject;
		private GameObject currentAnimPreviewObject;
		private GameObject weatherObject;
		private LoadBundle loadBundle;

		private ButtonRoom[] moveButtons;
		/// <summary>
		/// Length in seconds of the last clip GirlSay loaded. It keeps the previous value when a
		/// clip fails to load, and it times every Invoke that follows a phrase.
		/// </summary>
		private float currentPhraseLength;
		/// <summary>
		/// Current line number in the localized table; the pickers redraw until it differs from
		/// readingLinePrevious, so the same line is not said twice in a row.
		/// </summary>
		private int readingLine;
		private int readingLinePrevious;
		private int countKiss;
		private int countTalk;
		private int countHand;
		private int countTicle;
		private bool isSleep;
		private bool isQuestion;
		/// <summary>
		/// Cached result of the last isRoomLock call; the word updaters read it to mute the clip in
		/// a locked room, so isRoomLock must run before them.
		/// </summary>
		private bool isLockRoom;

		/// <summary>
		/// When true the back button leaves for the regime at once; set by ShowRegime,
		/// ShowLetsPlayDialog and the first back press that makes her speak, and cleared by each
		/// interaction.
		/// </summary>
		private bool canExit;
		private bool canFreePhrase;

		public int CurrentLineWords = 1;
        [HideInInspector] public string PreviewSkinName = "skin1musicreddress";

        #region Unity Methods

        /// <summary>
        /// The girl is present when the folder of her current room equals the room the player
        /// selected.
        /// </summary>
        public bool IsGirlHere()
		{
			return gameController.FolderName == PlayerPrefs.GetString("SelectedRoom");
		}

		public RegimeScroll GetRegimeScroll => regimeScroll;

		/// <summary>
		/// Resolves scene singletons and subscribes to visit purchases; OnDestroy removes the
		/// handler.
		/// </summary>
		private void Awake()
		{
			gameController = FindObjectOfType<GameController>();
			configurator = FindObjectOfType<Configurator>();
			girlWordsLocalization = FindObjectOfType<GirlWords>();
			loadBundle = FindObjectOfType<LoadBundle>();
			visit.OnBuy += OnBuyVisit;
		}

		private void Start()
		{
			// Filled before any ShowRegime call below, since ShowRegime refreshes the sprite of
			// each of these buttons.
			moveButtons = FindObjectsOfType<ButtonRoom>();

			// Entering the Badroom starts the girl asleep.
			if (PlayerPrefs.GetString("SelectedRoom") == "Badroom")
				isSleep = true;

			// Before the tutorial is completed no room is loaded; only the regime is hidden.
			if (PlayerPrefs.HasKey("TutorialCompleted"))
			{
				// Back from a mini-game: the room is shown before the flag is deleted, so ShowRoom
				// still sees MiniGame and skips the greeting.
				if (PlayerPrefs.HasKey("MiniGame"))
				{
					ShowRoom();
					ShowRegime(false);
					PlayerPrefs.DeleteKey("MiniGame");
				}
				else if (PlayerPrefs.HasKey("Work"))
				{
					// Back from work: the flag is consumed, and WorkFromRegime (stored by
					// PressWorkFromRegime) decides between regime and room before the work window
					// opens.
					PlayerPrefs.DeleteKey("Work");
					if (PlayerPrefs.GetInt("WorkFromRegime") == 1)
						ShowRegime(true);
					else
					{
						ShowRoom();
						ShowRegime(false);
					}
					windowWork.SetActive(true);
				}
				else if (isRoomLock(gameController.FolderName) || tryst.TrystState == TrystState.TrystNow )
					ShowRegime(true);
				else
				{
					// Reached only when the girl's room is unlocked and no tryst is happening,
					// since a locked room or an ongoing tryst goes to the regime instead.
					gameController.LoadRoom(gameController.FolderName);
					gameController.SetCurrentRoom();
					ShowRegime(false);
				}
			}
			else
			{
				ShowRegime(false);
			}
			// Subscribed here so that the girl-words Text is looked up again on every later scene
			// load; OnDestroy unsubscribes.
			SceneManager.sceneLoaded += OnSceneLoaded;
		}

		private void OnDestroy()
		{
			SceneManager.sceneLoaded -= OnSceneLoaded;
			visit.OnBuy -= OnBuyVisit;
		}

		private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			// Replaces the serialized reference with the scene object named WordsGirlText.
			girlWords = GameObject.Find("WordsGirlText").GetComponent<Text>();
		}

		private void OnApplicationFocus(bool hasFocus)
		{
			// On regaining focus after the first second of play, with the tutorial done and the
			// girl elsewhere, her arrival check is scheduled one second after the time the
			// GameController reports.
			if (hasFocus && Time.time > 1.0f && PlayerPrefs.HasKey("TutorialCompleted") && IsGirlHere() == false)
			{
				Debug.LogWarning("Девушка придёт через: " + gameController.TimeToNextRoom.ToString("f0") + " сек.");
				Invoke("GirlComeInRoom", gameController.TimeToNextRoom + 1.0f);
			}

			// Losing focus cancels every pending GirlComeInRoom, so no arrival fires in the
			// background; it is scheduled again on return.
			if (hasFocus == false)
			{
				CancelInvoke("GirlComeInRoom");
            }
		}

		#endregion

		#region Controller Methods

		public void PressBackToRegime()
		{
			// Before the tutorial the button does nothing.
			if (PlayerPrefs.HasKey("TutorialCompleted"))
			{
				// Leave at once when exit is already allowed, when the room is locked, or when the
				// girl is elsewhere or asleep.
				if (canExit || keyhole.activeSelf ||IsGirlHere() == false || isSleep == true)
				{
					ShowRegime(true);
					keyhole.SetActive(false);
				}
				else
				{
					// While the mood panel is visible she is speaking, and the press is ignored.
					if (panelMoodAnimator.GetBool("Visible") == false)
					{
						string freeaction = string.Empty;

                        // Picks one action phrase not said within 30 minutes. Later checks
                        // overwrite earlier ones, so the priority is Food, then Cosmetic, then
                        // Shampoo, then LetsPlay. A resource counts only while its stored value is
                        // below 10.
                        if (SayActionCulldown("LetsPlay") == false)
                            freeaction = "LetsPlay";

                        if (PlayerPrefs.GetFloat(gameController.GirlName + "shampoo")< 10)
                            if (SayActionCulldown("Shampoo") == false)
                                freeaction = "Shampoo";

                        if (PlayerPrefs.GetFloat(gameController.GirlName + "cosmetic") < 10)
                            if (SayActionCulldown("Cosmetic") == false)
                                freeaction = "Cosmetic";

                        if (PlayerPrefs.GetFloat(gameController.GirlName + "food") < 10)
                            if (SayActionCulldown("Food") == false)
                                freeaction = "Food";

                        // She speaks instead of leaving, and canExit lets the next press through;
                        // for LetsPlay, GirlSay clears canExit again until the dialog appears.
                        if (freeaction != string.Empty)
						{
							canExit = true;
							SayActionPhrase(freeaction);
						}
						else
						{
							ShowRegime(true);
							keyhole.SetActive(false);
						}
					}
				}
			}
		}

		public void PressBackToMainMenu()
		{
			// Loads the scene at build index 1.
			SceneManager.LoadScene(1);
		}

		public void PressWorkFromRegime(bool _value)
		{
			// Stored as 1 or 0 and read by Start when returning from work.
			PlayerPrefs.SetInt("WorkFromRegime", _value == false ? 0 : 1);
		}

		public void PressExitFromShop()
		{
			// Thanks are said once after a purchase set NecessaryThanks, and only while the room
			// is open and the tutorial is done.
			if (purchaser.NecessaryThanks == true && keyhole.activeSelf == false && PlayerPrefs.HasKey("TutorialCompleted"))
			{
				Debug.LogWarning("Thanks");
				SayActionPhrase("ThanksForResourses");
				purchaser.NecessaryThanks = false;
			}

			// Keyhole and heart always show opposite states of the selected room's lock.
			var state = isRoomLock(PlayerPrefs.GetString("SelectedRoom"));
			keyhole.SetActive(state);
            heart.SetActive(!state);
		}

		public void Talk()
		{
			countTalk++;
			canExit = false;

			// 40% of talks ask a question; the rest say a line and run roulette step 0.
			if (Random.value < 0.4f)
			{
				ShowQuestion(PlayerPrefs.GetString("SelectedRoom"));
			}
			else
			{
				NewPhrase(PlayerPrefs.GetString("SelectedRoom"));
				roulette.StartRoulette(0);
			}
		}

		public void Hand()
		{
			canExit = false;
			roulette.StartRoulette(1);
			// The Hand, Tickle and Kiss counters stop at 4.
			if (countHand < 4)
				countHand++;

			// 20% chance of a question here; Tickle uses the same odds and Kiss 10%.
			if (Random.value < 0.2f)
			{
				ShowQuestion(PlayerPrefs.GetString("SelectedRoom"));
			}
				
			else
				NewPhrase(PlayerPrefs.GetString("SelectedRoom"));
        }

		public void Tickle()
		{
			canExit = false;
			roulette.StartRoulette(2);
			if (countTicle < 4)
				countTicle++;

			if (Random.value < 0.2f)
				ShowQuestion(PlayerPrefs.GetString("SelectedRoom"));
			else
				NewPhrase(PlayerPrefs.GetString("SelectedRoom"));
		}

		public void Kiss()
		{
			canExit = false;

			roulette.StartRoulette(3);
			if (countKiss < 4)
				countKiss++;

			if (Random.value < 0.1f)
			{
				ShowQuestion(PlayerPrefs.GetString("SelectedRoom"));
			}
			else
			{
				NewPhrase(PlayerPrefs.GetString("SelectedRoom"));
			}
        }

		#endregion

		#region Room Methods

		public void ShowRoom()
		{
			roomUi.SetRoomUI();
			visit.StartTimer();
			SetRandomBackground(PlayerPrefs.GetString("SelectedRoom"));
			baloonsController.CheckBaloons();

			// With the girl here a greeting may follow; otherwise her arrival is polled one second
			// after the reported time.
			if (IsGirlHere())
			{
				// Greet only when not back from a mini-game, not greeted within 30 minutes and
				// with no daily bonus playing; TrySayHallo rechecks the panel, lock and sleep one
				// second later.
				if(PlayerPrefs.HasKey("MiniGame") == false && SayActionCulldown("Hallo") == false && everyDayBonus.IsPlaying == false)
					Invoke("TrySayHallo", 1);
			}
			else
			{
				Invoke("GirlComeInRoom", gameController.TimeToNextRoom + 1.0f);
				Debug.LogWarning("Девушка возможно придёт через: " + gameController.TimeToNextRoom.ToString("f0") +" сек.");
			}
		}

		private void TrySayHallo()
		{
			if(panelMoodAnimator.GetBool("Visible") == false && IsGirlHere() && keyhole.activeSelf == false && isSleep == false)
				SayActionPhrase("Hallo");
		}

		public void AddLoveFromBaloons()
		{
			// Converts stored balloon love into mood: love times the mood band's mini-game factor
			// plus the daily bonus factor. For example, love 10 with factors 1.5 and 0.5 adds 20.
			var love = ControllerSaveLove.GetLove();
			// GirlName is parsed as an integer index into GirlPropetries, so it must hold a
			// number.
			var factor = configurator.GirlPropetries[System.Convert.ToInt32(gameController.GirlName)].MoodPropetries
				[gameController.GirlMoodIndex((int) gameController.GirlMood)].MiniGameMoodFactor;
			var addMood = love * (factor + everyDayBonus.MoodMiniGameFactor);
			gameController.GirlMood += addMood;
			// The love is deleted after it is added, so it is counted only once.
			ControllerSaveLove.DeleteLove();

			// Thanks are said only when she is not already speaking.
			if (!panelMoodAnimator.GetBool("Visible"))
			{
				SayActionPhrase("ThanksForResourses");
			}
		}

		public void SetRandomBackground(string roomName)
		{
			shadowAnimator.SetTrigger("Play");
			// Mood 450 gives background index 2.
			var imgNumberBGI = (int)(gameController.GirlMood / 200);
			string currenAnimObjectPath;
			// Rooms whose name starts with W get the weather suffix in their folder path.
			string weatherPath = roomName.Substring(0, 1) == "W" ? gameController.WeatherPath : string.Empty;
			string weatherObjectPath = string.Empty;

			if (IsGirlHere())
			{
				// The path is girl/room[weather]/ plus the band's background name and a suffix for
				// the current reading line. In the Badroom it is replaced by sleep, middle (mood
				// up to 500) or happy.
				currenAnimObjectPath = gameController.GirlName + "/" + roomName + weatherPath + "/" + backgroundNames[imgNumberBGI] + girlWordsLocalization.GetAvialableBackground(readingLine);
				weatherObjectPath = gameController.GirlName + "/" + roomName + weatherPath + "/" + gameController.WeatherPath;

                if (roomName == "Badroom") //Спальня
				{
					string sleepState = "sleep";

					if(isSleep == false)
						sleepState = gameController.GirlMood <= 500 ? "middle" : "happy";

					currenAnimObjectPath = gameController.GirlName + "/" + roomName + weatherPath + "/" + sleepState;
				}
			}
			else
			{
				// An empty room uses a prefab named after the room itself.
				currenAnimObjectPath = gameController.GirlName + "/" + roomName + weatherPath + "/" + roomName;
				weatherObjectPath = gameController.GirlName + "/" + roomName + weatherPath + "/" + gameController.WeatherPath;
			}

			// Old prefabs are destroyed first, so only one weather and one graphics instance
			// exist.
			RemoveBundlePrefabs();
			weatherObject = loadBundle.CreateFromPrefab(weatherObjectPath, PrefabType.Weather);
			currentAnimObject = loadBundle.CreateFromPrefab(currenAnimObjectPath, PrefabType.Graphics);

			// isRoomLock also refreshes the cached isLockRoom flag.
			keyhole.SetActive(isRoomLock(roomName));
            heart.SetActive(isRoomLock(roomName) == false);
		}

		private void RemoveBundlePrefabs()
		{
			if (weatherObject != null)
			{
                Destroy(weatherObject);
            }

			if (currentAnimObject != null)
			{
                Destroy(currentAnimObject);
			}
		}

		public void StartMiniGame(string sceneName)
		{
			SceneManager.LoadScene(sceneName);
		}

		private bool SayActionCulldown(string _actionName)
		{
			// True while under 1800 seconds (30 minutes) have passed since SayActionPhrase stored
			// the Unix time for this girl and action. With no stored time, GetInt returns 0 and
			// the action is free.
			return (int) (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds - PlayerPrefs.GetInt(gameController.GirlName + _actionName + "Culldown") < 1800;
		}

		#endregion

		#region Girl parts

		private void NewPhrase(string roomName)
		{
			// Hides the Q&A panel and clears isQuestion, so GirlSay hides the mood panel after the
			// clip.
			questionAndAnswers.SetActive(false);
			girlWords.gameObject.SetActive(true);
			isQuestion = false;

			// Lock state is computed first because it sets isLockRoom, which the word updaters
			// read to mute the clip.
			var state = isRoomLock(roomName);
			keyhole.SetActive(state);
			heart.SetActive(!state);

			if (!keyhole.activeSelf)
			{
				if (roomName == "Badroom") //спальня
				{
					if(isSleep)
						UpdateGirlWordsZzz();
					else
						UpdateGirlWordsBadroom();
				}
				else
				{
					UpdateGirlWords();
				}
			}

			// Drawn while isSleep is still set, so the sleeping animation shows with the sleep
			// line before the flag is cleared.
			SetRandomBackground(roomName);
			isSleep = false;
			FindObjectOfType<WishController>().NextPrase();

			// Action buttons stay disabled for the length of the clip just played.
			SetButtonsState(false);
			Invoke("EnableActionButtons", currentPhraseLength);
		}

		private void SayActionPhrase(string _actionName)
		{
			// Mood bands of 200 numbered from 1: mood 450 gives block 3, used for both the clip
			// name and the ActionPhrase text.
			var currentMoodBlock = (int)(gameController.GirlMood / 200f) + 1;
			GirlSay(currentMoodBlock, _actionName);
			questionAndAnswers.SetActive(false);
			girlWords.gameObject.SetActive(true);
			isQuestion = false;

			// The text comes from the ActionPhrase whose GameObject name equals the action. If
			// several match, the last wins; if none match, the text is left unchanged.
			foreach (ActionPhrase actionPhrase in actionPhrases)
			{
				if (actionPhrase.gameObject.name == _actionName)
				{
					girlWords.text = actionPhrase.GetWords(currentMoodBlock);
				}
			}

			// Stores the Unix time read by SayActionCulldown, starting this action's 30-minute
			// cooldown.
			PlayerPrefs.SetInt(gameController.GirlName + _actionName + "Culldown", (int) (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds);
		}

		private void UpdateGirlWords()
		{
			readingLinePrevious = readingLine;

			while (readingLine == readingLinePrevious)
			{
				var randomLine = (int)(Random.value * loadCsv.LinesCount / 5) + 1;
				var linesInBlock = (float) (int) (gameController.GirlMood / 200) * loadCsv.LinesCount / 5;
				readingLine = randomLine + (int) linesInBlock;
			}

			var currentWords = girlWordsLocalization.GetWords(readingLine);
			Resources.UnloadUnusedAssets();

			if(isLockRoom == false)
				GirlSay(readingLine);
            girlWords.text = currentWords;
		}

		private void UpdateGirlWordsZzz()
		{
			var currentWords = girlWordsLocalization.GetWords(11);
			Resources.UnloadUnusedAssets();

			if (isLockRoom == false)
                GirlSay(11);
            girlWords.text = currentWords;
		}

		private void UpdateGirlWordsBadroom()
		{
			readingLinePrevious = readingLine;

			while (readingLine == readingLinePrevious)
			{
				int randomLine = (int) (Random.value * (loadCsv.LinesCount - 1) / 2) + 1;

				var linesInBlock = (float) (int) (gameController.GirlMood / 500) * loadCsv.LinesCount / 2;

				readingLine = randomLine + (int) linesInBlock;
			}

			var currentWords = girlWordsLocalization.GetWords(readingLine);
			Resources.UnloadUnusedAssets();

			if (isLockRoom == false)
                GirlSay(readingLine);
            girlWords.text = currentWords;
		}

		private void GirlSay(int _num, string _actionName = "")
		{
			// Shows the mood panel and hides the action menu for the clip's duration;
			// HidePanelMood reverses both.
			ShowPanelMood();
			actionsInteractionMenu.Hide();

			var weatherPath = PlayerPrefs.GetString("SelectedRoom").Substring(0, 1) == "W" ? gameController.WeatherPath : string.Empty;
			string path = string.Empty;

			// Room lines load from girl/room[weather]/Sounds/ and actions from
			// girl/Actions/action/, each ending in the language prefix plus the number.
			if (_actionName == string.Empty)
			{
				path = gameController.GirlName + "/" + PlayerPrefs.GetString("SelectedRoom") + weatherPath + "/Sounds/" + gameController.LangPrefix + _num;
			}
			else
			{
				path = gameController.GirlName + "/Actions/" + _actionName + "/" + gameController.LangPrefix + _num;
			}

			bool isAction = _actionName != string.Empty;
			AudioClip girlsPhrase = loadBundle.GetGirlsPhrase(path, isAction);

			// On a failed load nothing plays, and currentPhraseLength keeps the previous clip's
			// length for every delay below.
			if (girlsPhrase == null)
			{
				Debug.LogError("Load sound failed: " + path);
			}
			else
			{
				GetComponent<AudioSource>().clip = girlsPhrase;
				GetComponent<AudioSource>().Play();
				currentPhraseLength = girlsPhrase.length;
			}

			// During a question the panel stays up until PressExitQA hides it.
			if(isQuestion == false)
				Invoke("HidePanelMood", currentPhraseLength);

			// LetsPlay opens its dialog once the clip ends, and exit stays blocked until then.
			if (_actionName == "LetsPlay")
			{
				Invoke("ShowLetsPlayDialog", currentPhraseLength);
				canExit = false;
			}
		}

		private void SetButtonsState(bool state)
		{
			Debug.LogWarning("SetButtonsState " + state);

			foreach (Button button in actionButtons)
			{
				button.interactable = state;
			}
		}

		private void EnableActionButtons()
		{
			SetButtonsState(true);
		}

		#endregion


		#region Controls

		public void ShowRegime(bool _state)
		{
			// Entering the regime destroys the room prefabs; leaving it refreshes the unlock
			// button.
			regime.SetActive(_state);
			if(_state)
			{
                RemoveBundlePrefabs();
			}

			questionAndAnswers.gameObject.SetActive(false);

			foreach (ButtonRoom moveButton in moveButtons)
			{
				moveButton.GetComponent<ButtonRoom>().SetSprite();
			}

			// canExit mirrors regime visibility.
			canExit = _state;
			if(_state == false)
				buttonUnlockRoom.UpdateState();
		}

		public void GoToOtherRoom(string roomName)
		{
			// The new room is drawn before the regime is hidden.
			SetRandomBackground(roomName);
			ShowRegime(false);
		}

		public void ShowPanelMood()
		{
			
			panelMoodAnimator.SetBool("Visible", true);
		}

		private void HidePanelMood()
		{
			panelMoodAnimator.SetBool("Visible", false);
			// Hiding the panel brings back the action menu.
			actionsInteractionMenu.Show();
		}

		private void ShowLetsPlayDialog()
		{
			windowLetsPlay.SetActive(true);
			canExit = true;
		}

		#endregion


		#region QuestionAndAnswers

		private void ShowQuestion(string room)
		{
			girlWords.gameObject.SetActive(true);
			questionAndAnswers.SetActive(false);

			SetRandomBackground(room);

			questionAndAnswersCsv.LoadNewCsv();

			if (questionAndAnswersCsv.GetWords(2) != "0")
			{
				isQuestion = true;
				girlWords.text = questionAndAnswersCsv.GetWords(1);
				var questionNumber = 10;

				try
				{
					questionNumber = System.Convert.ToInt32(questionAndAnswersCsv.GetWords(2));
					GirlSay(questionNumber);
				}
				catch (System.OverflowException)
				{
					Debug.LogWarning("ERROR: is outside the range of the Int32 type.");
				}
				catch (System.FormatException)
				{
					Debug.LogWarning("ERROR:  The {0} value '{1}' is not in a recognizable format.");
				}

				Invoke("ShowAnswers", currentPhraseLength);
			}
			else
			{
				NewPhrase(gameController.FolderName);
			}
		}

		private void ShowAnswers()
		{
			girlWords.gameObject.SetActive(false);
			questionAndAnswers.SetActive(true);

			for (int btn = 0; btn < 4; btn++)
			{
				bool ActiveButton = questionAndAnswersCsv.LinesCount > btn * 5 + 6;

				answerButtonsText[btn].gameObject.SetActive(ActiveButton);

				if (ActiveButton == true)
				{
					string answerNum = (btn + 1) + ". ";
					answerButtonsText[btn].text = answerNum + questionAndAnswersCsv.GetWords(3 + btn * 5);
					// Height is set for each shown answer in turn, so the last one decides it:
					// three answers leave 600.
					answersContent.sizeDelta = new Vector2(0, 200 + btn * 200);
				}
			}
		}

		public void PressAnswer(int answer)
		{
			girlWords.gameObject.SetActive(true);
			questionAndAnswers.SetActive(false);

			// For answer 0, replyLine is 4 or 6 with equal odds, and its mood change is the next
			// line, 5 or 7; only the sign of that number is used.
			int variant = Random.value > 0.5f ? 0 : 2;
			int replyLine = 3 + answer * 5 + 1 + variant;
			girlWords.text = questionAndAnswersCsv.GetWords(replyLine);
			int moodChange = System.Convert.ToInt32(questionAndAnswersCsv.GetWords(replyLine + 1));

			if (moodChange < 0)
			{
				roulette.ChangeMood(true);
			}
			else
			{
				roulette.ChangeMood(false);
			}

			// The exit button is the way out of a question; PressExitQA resets the CSV and hides
			// the panel.
			buttonExitQA.SetActive(true);
		}

		public void PressExitQA()
		{
			Debug.LogWarning("PressExitQA()");
			questionAndAnswersCsv.ResetCsv();
			buttonExitQA.SetActive(false);
			HidePanelMood();
		}

		#endregion

		private bool isRoomLock(string _roomName)
		{
			string productId = string.Empty;

			// The room's purchase key is its button prefab's ButtonRoom.productId plus the girl
			// name. The room counts as locked when GameController reports it locked and no
			// PlayerPrefs key for that id exists; the result is also cached in isLockRoom.
			foreach (RoomPropetries roomProretry in gameController.roomPropetries)
			{
				if (roomProretry.RoomName == _roomName)
				{
					productId = roomProretry.buttonPrefab.GetComponent<ButtonRoom>().productId + gameController.GirlName;
				}
			}

			isLockRoom = gameController.IsRoomLocked(_roomName) && PlayerPrefs.HasKey(productId) == false;

			return isLockRoom;
		}

		private void GirlComeInRoom()
		{
			// Once she has arrived, the room is redrawn, the UI refreshed and the balloon effect
			// played if a BaloonsController exists; otherwise the check reschedules itself every
			// TimeToNextRoom seconds.
			if (IsGirlHere())
			{
				SetRandomBackground(PlayerPrefs.GetString("SelectedRoom"));

				RoomUI roomUI = FindObjectOfType<RoomUI>();
				roomUI.SetRoomUI();

				var baloonsController = FindObjectOfType<BaloonsController>();
				if (baloonsController != null)
				{
					baloonsController.StartBoomEffect();
				}
            }
			else
			{
				Invoke("GirlComeInRoom", gameController.TimeToNextRoom);
				Debug.LogWarning("Девушка придёт через: " + gameController.TimeToNextRoom.ToString("f0") +" сек.");
				Debug.LogWarning("PlayerPrefs.GetString(SelectedRoom): " + PlayerPrefs.GetString("SelectedRoom"));
				Debug.LogWarning("gameController.FolderName: " + gameController.FolderName);
			}
		}

		public void PressShowPreview(string _path)
		{
			// Preview hides the listed objects and the current animation and spawns the preview
			// prefab; HidePreview undoes each step and removes the preview PlayerPrefs key.
			foreach (GameObject go in hideInPreviewObjs)
			{
				go.SetActive(false);
			}

			canvasPreview.SetActive(true);
			currentAnimObject.SetActive(false);
			currentAnimPreviewObject = loadBundle.CreateFromPrefab(_path, PrefabType.Graphics);
		}

		public void HidePreview()
		{
			Debug.LogWarning("HidePreview");
			PlayerPrefs.DeleteKey(PreviewSkinName + "Preview");

			Destroy(currentAnimPreviewObject);
			currentAnimObject.SetActive(true);

			foreach (GameObject go in hideInPreviewObjs)
			{
				go.SetActive(true);
			}

			canvasPreview.SetActive(false);
		}

		public IEnumerator TrySayFreePhrase(float _time)
		{
			// Started by Roulette.SetBan with a 10 to 29 second wait. Each start re-arms the flag,
			// and the first wait to finish after that says a line and clears it, so other pending
			// waits stay silent unless re-armed.
			canFreePhrase = true;
			yield return new WaitForSeconds(_time);

			if(canFreePhrase)
			{
				NewPhrase(gameController.FolderName);
				canFreePhrase = false;
			}
		}

		private void OnBuyVisit()
		{
			// A bought visit re-shows the room only after the tutorial.
			if (PlayerPrefs.HasKey("TutorialCompleted"))
			{
				ShowRoom();
			}
		}
	}
}
