/*
 * Runs a step-by-step tutorial whose current step is kept in PlayerPrefs under "TutorialStep", so
 * progress survives restarts. Start either destroys the component when "TutorialCompleted" exists,
 * or subscribes to balloon, food, purchase and visit events and loads the room bundle.
 * StartTutorial then resumes the saved step. Button handlers and event callbacks advance the step
 * only when it matches an expected value, often gated by PlayerPrefs flags that other callbacks
 * set. Most advances call NewPhrase to play the girl's line and swap the background, and pressing
 * next at step 14 saves completion and destroys the tutorial.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Core
{
    public class Tutorial : MonoBehaviour
    {
        private GameController gameController;
        /// <summary>
        /// Step number persisted in PlayerPrefs, defaulting to 1 when nothing is saved. Every
        /// assignment also moves the arrow, so tutorialSteps must have an entry at the new step's
        /// index.
        /// </summary>
        private int readingLine {
            get
            {
                if (PlayerPrefs.HasKey ("TutorialStep"))
                {
                    return PlayerPrefs.GetInt ("TutorialStep");
                }
                else
                {
                    return 1;
                }
            }
            set
            {
                PlayerPrefs.SetInt ("TutorialStep", value);
                SetArrow (readingLine);
            }
        }
        [SerializeField]
        private Room room;
        [SerializeField]
        private Purchaser purchaser;
        [SerializeField]
        private Visit visit;
        [SerializeField] 
        private Animator shadowAnimator;
        [SerializeField]
        private Animator panelMoodAnimator;
        [SerializeField]
        private Text girlWords;
        [SerializeField] 
        private string[] backgroundNames;
        [SerializeField] 
        private InteractionMenu actionsInteractionMenu;
        [SerializeField]
        private Button[] interactionButtons;
        [SerializeField]
        private GameObject arrow;
        [SerializeField]
        private GameObject nextButton;
        /// <summary>
        /// Indexed two ways: SetArrow uses the step number directly, plus the fixed indices 0 and
        /// 15, while PressNextButton reads AddMood at step minus one. So the array needs at least
        /// 16 entries.
        /// </summary>
        [SerializeField] TutorialStep[] tutorialSteps;
        [SerializeField] BaloonsController baloonController;
        [SerializeField] WishIndicator foodIndicator;
        [SerializeField] GameObject miniRegime;
        [SerializeField] GameObject buttonBackMain;
        [SerializeField] GameObject[] roomButtons;
        /// <summary>
        /// The inspector value is overwritten in Start from the saved "SelectedRoom".
        /// </summary>
        [SerializeField]
        private bool firstRoom = true;
        [SerializeField]
        private string roomName = "Room1";
        [SerializeField]
        private string bundleName = "room1";
        private GirlWordsTutorial girlWordsLocalization;
        [SerializeField]
        private GameObject keyhole;
        [SerializeField]
        private GameObject heart;
        private LoadBundle loadBundle;
        private DayQuestController dayQuestController;
        private GameObject weatherObject;
        private GameObject currentAnimObject;
        [SerializeField]
        private Button dayQuestButton;
        /// <summary>
        /// Seconds of the last clip that loaded; it keeps the previous value when a clip fails, so
        /// the delayed calls then reuse the old length.
        /// </summary>
        private float currentPhraseLength;
        private bool isQuestion = false;
        private bool hasBaloon;

        private void Start()
        {
            dayQuestController = FindObjectOfType<DayQuestController>();
            // Subscribed before the completion check, so this handler is registered even when the
            // tutorial destroys itself right away; OnDestroy removes it.
            dayQuestController.OnCloseWindow += OnCloseWindowDayQuest;

            // Completion is signalled by the key's presence, not its value; PressNextButton stores
            // 0.
            if (PlayerPrefs.HasKey("TutorialCompleted"))
            {
                Destroy(arrow.gameObject);
                Destroy(gameObject);
                
                return;
            }
            
            gameController = FindObjectOfType<GameController>();

            baloonController.OnCreateBaloons += OnCreateBaloons;

            dayQuestController.OnTakeRewardFood += OnTakeRewardFood;
            foodIndicator.OnBuy += OnBuyFood;
            
            purchaser.OnPurchase += OnPurchase;
            
            visit.OnBuy += OnBuyVisit;

            girlWordsLocalization = FindObjectOfType<GirlWordsTutorial>();

            loadBundle = FindObjectOfType<LoadBundle>();

            // An unset room counts as the first room. Any other saved room is replaced by the
            // window room, so the tutorial only runs in those two.
            firstRoom = PlayerPrefs.GetString("SelectedRoom") == "Room1" || !PlayerPrefs.HasKey("SelectedRoom");

            if (firstRoom)
            {
                PlayerPrefs.SetString("SelectedRoom", "Room1");
                loadBundle.ShowWindow(bundleName);
            }
            else
            {
                PlayerPrefs.SetString("SelectedRoom", "Window");
                roomName = "Window";
                bundleName = "window";
                loadBundle.ShowWindow(bundleName);
            }

            dayQuestButton.interactable = false;
        }

        private void OnDestroy()
        {
            baloonController.OnCreateBaloons -= OnCreateBaloons;

            dayQuestController.OnCloseWindow -= OnCloseWindowDayQuest;
            dayQuestController.OnTakeRewardFood -= OnTakeRewardFood;
            foodIndicator.OnBuy -= OnBuyFood;
            
            purchaser.OnPurchase -= OnPurchase;
            
            visit.OnBuy -= OnBuyVisit;
        }

        public void StartTutorial ()
        {
            // Key joins girl name and saved room, e.g. girl "1" in "Room1" gives "1Room1"; a
            // positive value there moves steps 2 and 12 forward.
            string heartsKey = gameController.GirlName + PlayerPrefs.GetString("SelectedRoom");

            if (readingLine == 2 && PlayerPrefs.HasKey(heartsKey) && PlayerPrefs.GetInt(heartsKey) > 0)
            {
                readingLine = 3;
                PlayerPrefs.SetInt("TutorialCanBoomBaloons", 1);
            }            

            // Step 4 passes on its own once gold exceeds 35, e.g. 36 gold moves it to step 5 on
            // resume.
            if (readingLine == 4 && purchaser.Gold > 35)
            {
                readingLine = 5;
            }

            // Moving from step 12 to 13 shows the visit timer idle: with OpenedRoomInRegime at -1,
            // StartTimer shows the window with "--:--" and no countdown. The real room index is
            // restored afterwards so other code still sees it.
            if (readingLine == 12 && PlayerPrefs.HasKey (heartsKey) && PlayerPrefs.GetInt (heartsKey) > 0)
            {
                readingLine = 13;
                PlayerPrefs.SetInt("TutorialCanBoomBaloons", 0);

                int savedRoomInRegime = gameController.OpenedRoomInRegime;                        
                gameController.OpenedRoomInRegime = -1;
                visit.StartTimer();
                gameController.OpenedRoomInRegime = savedRoomInRegime;
            }

            if (readingLine == 8 || readingLine == 9)
            {
                dayQuestButton.interactable = true;
            }

            // Step 11 waits for the keyhole press; the arrow uses entry 15 instead of the step's
            // own and no phrase plays.
            if (readingLine == 11)
            {
                keyhole.SetActive(true);
                SetArrow(15);

                SetRandomBackground();
            }            
            else
            {
                NewPhrase();

                baloonController.CheckBaloons();

                SetArrow(readingLine);
            }
        }

        public void PressRoomFirst()
        {
        }

        public void PressRoomSecond()
        {
            // Switching from the first room clears its spawned prefabs before the window bundle
            // loads, so no objects from the old room stay in the scene.
            if (firstRoom)
            {
                firstRoom = false;

                roomName = "Window";
                bundleName = "window";

                PlayerPrefs.SetString("SelectedRoom", roomName);
                RemoveBundlePrefabs();

                loadBundle.ShowWindow(bundleName);
            }

            miniRegime.SetActive(false);

            foreach (GameObject button in roomButtons)
            {
                button.SetActive(true);
            }

            SetArrow(0);

            // The heart is shown only from step 13 on.
            heart.SetActive(readingLine >= 13);

            // Stores this room's position in the girl's regime list, or the list's length when the
            // room is absent.
            gameController.OpenedRoomInRegime = FindNumberInRegime(roomName);
        }

        /// <summary>
        /// UpdateGirlWords runs before the Invoke because GirlVoice sets currentPhraseLength, which
        /// becomes the delay before the interaction buttons are enabled.
        /// </summary>
        private void NewPhrase ()
        {
            girlWords.gameObject.SetActive(true);
            isQuestion = false;
            UpdateGirlWords();
            SetRandomBackground();
            
            Invoke("EnableButtons", currentPhraseLength);
        }

        private void UpdateGirlWords ()
        {
            string words = girlWordsLocalization.GetWords (readingLine);

            GirlVoice(readingLine);
            girlWords.text = words;
        }

        public void SetRandomBackground()
        {
            shadowAnimator.SetTrigger("Play");

            string path;

            // Only the fourth background name is used; Random.Range with ints excludes the upper
            // bound, so the suffix is 1, 2 or 3.
            int indexBack = 3;
            string weatherPath = string.Empty;

            if (firstRoom)
            {
                path = gameController.GirlName + "/" + roomName + "/" + backgroundNames[indexBack] + UnityEngine.Random.Range(1, 4).ToString();
                weatherPath = gameController.GirlName + "/" + roomName + "/" + gameController.WeatherPath;
            }
            else
            {
                // Outside the first room the window background is used until step 14, then a
                // random numbered one. With girl "1", room "Window" and weather path W before step
                // 14, path is "1/WindowW/Window".
                string roomNameNew = readingLine >= 14 ? backgroundNames[indexBack] + UnityEngine.Random.Range(1, 4).ToString() : roomName;
                path = gameController.GirlName + "/" + roomName + gameController.WeatherPath + "/" + roomNameNew;
                weatherPath = gameController.GirlName + "/" + roomName + gameController.WeatherPath + "/" + gameController.WeatherPath;
            }

            // Old weather and graphics objects are destroyed before new ones are created, so each
            // call leaves one of each.
            if (weatherObject != null)
            {
                Destroy(weatherObject);
            }

            weatherObject = loadBundle.CreateFromPrefab(weatherPath, PrefabType.Weather);

            if (currentAnimObject != null)
            {
                Destroy(currentAnimObject);
            }

            currentAnimObject = loadBundle.CreateFromPrefab(path, PrefabType.Graphics);
        }

        private void GirlVoice(int num)
        {
            ShowPanelMood();
            actionsInteractionMenu.Hide();

            string language = string.Empty;

            // Languages 1, 2 and 3 map to folder prefixes; any other value leaves the prefix
            // empty.
            if (gameController.CurrentLanguage == 1)
            {
                language = "Rus";
            }
                
            if (gameController.CurrentLanguage == 2)
            {
                language = "Eng";
            }

            if (gameController.CurrentLanguage == 3)
            {
                language = "Chi";
            }

            // E.g. step 4 in language 2 loads "<GirlName>/Tutorial/Sounds/Eng4".
            string path = gameController.GirlName + "/Tutorial/Sounds/" + language + num.ToString();
            
            AudioClip clip = loadBundle.GetGirlsPhrase (path, false);

            if (clip == null)
            {
                Debug.LogError ("Load sound failed: " + gameController.GirlName + "/Tutorial/Sounds/" + language + num.ToString ());
            }
            else
            {
                GetComponent<AudioSource>().clip = clip;
                GetComponent<AudioSource>().Play();

                currentPhraseLength = clip.length;
            }

            // The next button stays hidden until the phrase has played, using the clip length
            // found above.
            nextButton.SetActive(false);
            Invoke("EnableNextPhrase", currentPhraseLength);
        }

        private void ShowPanelMood ()
        {
            panelMoodAnimator.SetBool ("Visible", true);
        }

        private void HidePanelMood ()
        {
            Debug.LogWarning ("HidePanelMood");
            panelMoodAnimator.SetBool ("Visible", false);
            actionsInteractionMenu.Show();

            nextButton.SetActive (true);
        }
        
        private void EnableNextPhrase ()
        {
            nextButton.SetActive (true);
        }

        private void SetButtonsState (bool state)
        {
            foreach (Button button in interactionButtons)
            {
                button.interactable = state;
            }
        }

        private void EnableButtons ()
        {            
            SetButtonsState (true);
        }

        private void ShowButtons ()
        {
            foreach (Button button in interactionButtons)
            {
                button.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// At step 10 returns to the regime view and moves to step 11. The later check at 14 is
        /// separate, so back at step 14 acts like next.
        /// </summary>
        public void PressBack ()
        {
            if (readingLine == 10)
            {
                miniRegime.SetActive(true);

                foreach (GameObject button in roomButtons)
                {
                    button.SetActive(false);
                }

                keyhole.SetActive(false);
                readingLine += 1;
                NewPhrase();
            }            

            if (readingLine == 14)
            {
                PressNextButton();
            }
        }

        public void PressNextButton ()
        {
            // Finishing hides the parents of interactionButtons 3, 4 and 5, so that array needs at
            // least six entries.
            if (readingLine == 14)
            {
                PlayerPrefs.SetInt("TutorialCompleted", 0);

                if (currentAnimObject != null)
                {
                    Destroy (currentAnimObject);
                }

                if (weatherObject != null)
                {
                    Destroy (weatherObject);
                }

                room.ShowRegime(true);

                interactionButtons[3].transform.parent.gameObject.SetActive(false);
                interactionButtons[4].transform.parent.gameObject.SetActive(false);
                interactionButtons[5].transform.parent.gameObject.SetActive(false);

                EveryDayBonus bonus = FindObjectOfType<EveryDayBonus>();

                bonus.CountRegular = 1;
                dayQuestButton.interactable = true;

                dayQuestController.TutorialCompleted();
                // Destroy takes effect at frame end, so the mood line below still runs for step
                // 14.
                Destroy (gameObject);
                Destroy(arrow.gameObject);
            }
            else
            {
                // Every advance here needs the first room. The else-if keeps a press at step 1
                // from also passing the balloon check, which moves step 2 or 3 up by one only
                // after a balloon was created.
                if (readingLine == 1 && firstRoom)
                {
                    readingLine = 2;
                    NewPhrase();
                }
                else if (readingLine >= 2 && readingLine <= 3 && PlayerPrefs.GetInt ("TutorialHasBaloon") == 1 && firstRoom)
                {
                    readingLine += 1;                    
                    NewPhrase();
                }

                // Steps are checked from 7 down to 5 so one press advances one step; in ascending
                // order a press at 5 could run through 6 and 7 to 8.
                if (readingLine == 7 && firstRoom)
                {
                    readingLine = 8;
                    NewPhrase();

                    dayQuestButton.interactable = true;
                }

                if (readingLine == 6 && PlayerPrefs.GetInt ("TutorialFood") == 1 && firstRoom)
                {
                    readingLine = 7;
                    NewPhrase();
                }

                if (readingLine == 5 && firstRoom)
                {
                    readingLine = 6;
                    NewPhrase();
                }
            }

            // Reads the entry of the step just reached, one below its index: reaching step 2 adds
            // tutorialSteps[1].AddMood. The mood is added even when no step changed.
            gameController.GirlMood += tutorialSteps[readingLine - 1].AddMood;
        }

        public void PressDayQuest ()
        {
            if (readingLine == 8)
            {
                readingLine = 9;
                NewPhrase();
            }
        }

        /// <summary>
        /// Records that balloons appeared, which lets next advance steps 2 and 3.
        /// </summary>
        private void OnCreateBaloons (int _count)
        {
            if (_count > 0)
            {
                PlayerPrefs.SetInt ("TutorialHasBaloon", 1);
            }
        }

        private void OnBuyFood ()
        {        
            PlayerPrefs.SetInt ("TutorialFood", 1);

            nextButton.SetActive(true);
            arrow.SetActive(false);
            
            // Looks up DayQuestController again instead of using the stored field.
            FindObjectOfType<DayQuestController> ().OnBuyFood();
        }

        /// <summary>
        /// Only unlocking this girl's window product, "unlock_window" plus the girl name, jumps the
        /// tutorial to step 12.
        /// </summary>
        private void OnPurchase (string _productName)
        {
            string key = "unlock_window" + gameController.GirlName;
            
            if (_productName == key)
            {
                readingLine = 12;
                NewPhrase();
            }
        }

        /// <summary>
        /// Raised by Visit.Buy; it moves the tutorial to its last step and allows balloons to be
        /// burst again.
        /// </summary>
        private void OnBuyVisit ()
        {
            readingLine = 14;
            PlayerPrefs.SetInt ("TutorialCanBoomBaloons", 1);
            NewPhrase();

            baloonController.CheckBaloons();
        }

        private void SetArrow (int _readingLine)
        {
            arrow.SetActive (tutorialSteps[_readingLine].Active);
            arrow.transform.position = tutorialSteps[_readingLine].ArrowPosition.position;
            arrow.transform.rotation = tutorialSteps[_readingLine].ArrowPosition.rotation;
            arrow.transform.localScale = tutorialSteps[_readingLine].ArrowPosition.localScale;
        }

        /// <summary>
        /// Step 9 ends only when the quest window closes after the food reward was taken.
        /// </summary>
        private void OnCloseWindowDayQuest ()
        {
            if (readingLine == 9 && PlayerPrefs.GetInt ("TutorialTakeFoodReward") == 1)
            {
                readingLine = 10;
                NewPhrase();
            }
        }

        private void OnTakeRewardFood ()
        {
            PlayerPrefs.SetInt ("TutorialTakeFoodReward", 1);
        }

        private void RemoveBundlePrefabs ()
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

        /// <summary>
        /// Scans the current regime's list for this girl, parsing GirlName as an int index, so a
        /// non-numeric name makes Convert throw. Returns the match's position, or the list's length
        /// when none matches.
        /// </summary>
        private int FindNumberInRegime (string _roomName)
        {
            int index = 0;

            foreach (GirlRegime item in gameController.regimes[gameController.CurrentRegime].regimes[Convert.ToInt32(gameController.GirlName)].girlsRegimes)
            {
                if (item.RoomName == _roomName)
                {
                    return index;
                }

                index += 1;
            }

            return index;
        }
    }
}
