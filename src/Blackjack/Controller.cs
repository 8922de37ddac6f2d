/*
 * Runs a blackjack round against the opponent. PressBid and PressMaxBet add to the wager and
 * reveal Deal. PressDeal resets the deck and schedules four deals with Invoke. Scores are added
 * later by the coroutines AddScoreYou and AddScoreGirl. PressStand reveals the face-down card and
 * lets AddScoreGirl keep drawing through GirlStep until Win, Lose or Draw pays out and clears the
 * pot. PressNext resets the table and may call Girl.Remove or Girl.Dress. Player coins are stored
 * in PlayerPrefs under three linked keys through YouCoins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Blackjack
{
    /// <summary>
    /// One rank's point value and its four suit sprites. nextCard indexes Sprites by suit from 0 to
    /// 3, so each entry needs four.
    /// </summary>
    [System.Serializable]
    public class CardSprites
    {
        public int Points = 2;
        public Sprite[] Sprites = new Sprite[4];
    }

    /// <summary>
    /// Result of one draw: the chosen sprite and its points.
    /// </summary>
    [System.Serializable]
    public class CardPropetries
    {
        public Sprite Sprite;
        public int Points = 2;
    }

    public class Controller : MonoBehaviour
    {
        [SerializeField]
        private Config config;

        [SerializeField]
        private CardSprites[] CardSprites = new CardSprites[13];

        [SerializeField]
        private GameObject card;

        [SerializeField]
        private Coins coins;

        [SerializeField]
        private Girl girl;

        [SerializeField]
        private Sprite sprite;

        [SerializeField]
        private Transform deckTransform;

        [SerializeField]
        private Text girlScoreIndicator;

        [SerializeField]
        private Text youScoreIndicator;

        [SerializeField]
        private Text girlsCoinsIndicator;

        [SerializeField]
        private Text youCoinsIndicator;

        [SerializeField]
        private Transform[] girlCardPositions;

        [SerializeField]
        private Transform[] youCardPositions;

        [SerializeField]
        private Button buttonHit;

        [SerializeField]
        private Button buttonStand;

        [SerializeField]
        private Button buttonBet1;

        [SerializeField]
        private Button buttonBet5;

        [SerializeField]
        private Button buttonBet20;

        [SerializeField]
        private Button buttonDeal;

        [SerializeField]
        private GameObject windowWin;

        [SerializeField]
        private GameObject windowLose;

        [SerializeField]
        private GameObject windowDraw;

        private int girlScore;

        private int youScore;

        /// <summary>
        /// Overwritten in Start, first from Config and then possibly from the saved value.
        /// </summary>
        private int girlCoins = 100;

        /// <summary>
        /// If "Gold" exists, the getter compares it with values recomputed from LastPlaceId and
        /// CurrentPlaceId and logs a warning on mismatch. Either way, the returned value is
        /// computed from LastPlaceId. Without the key, it returns the field as it stands.
        /// </summary>
        public int YouCoins
        {
            get {
                if(PlayerPrefs.HasKey("Gold")) {
                    float gold = PlayerPrefs.GetInt("Gold");
                    // Float division, so a LastPlaceId written by the setter maps back exactly.
                    // For 50 coins, (2461 − 1861) / 12 = 50.
                    float lastId = (PlayerPrefs.GetInt("LastPlaceId") - 1861) / 12f;
                    float currentId = (PlayerPrefs.GetInt("CurrentPlaceId") - 1961) / 14f;
                    //check
                    if(Mathf.Abs(gold - lastId) > 0.001f || Mathf.Abs(gold - currentId) > 0.001f) {

                        // This uses integer division, so a value that does not fit the setter's
                        // formula is rounded toward zero.
                        youCoins = (PlayerPrefs.GetInt("LastPlaceId") - 1861) / 12;
                        Debug.LogWarning("Gold was chitering! Blackjack Controller");
                        Debug.LogWarning("Gold was chitering. On Blackjack Controller: \n Time: " + System.DateTime.Now + " Gold = " + youCoins + "; PrefsGold = " + PlayerPrefs.GetInt("Gold") + "; LastPlaceId = " + PlayerPrefs.GetInt("LastPlaceId") + "; CurrentPlaceId = " + PlayerPrefs.GetInt("CurrentPlaceId"));
                    }
                    else {
                        youCoins = (PlayerPrefs.GetInt("LastPlaceId") - 1861) / 12;
                    }
                }
                return youCoins;
            }
            // Every write refreshes the label and rewrites all three keys together, so the
            // getter's check keeps passing. For example, 50 stores LastPlaceId 2461 and
            // CurrentPlaceId 2661.
            set {
                youCoins = value;
                youCoinsIndicator.text = youCoins.ToString();
                PlayerPrefs.SetInt("Gold", youCoins);
                PlayerPrefs.SetInt("LastPlaceId", youCoins * 12 + 1861);
                PlayerPrefs.SetInt("CurrentPlaceId", youCoins * 14 + 1961);
            }
        }

        private int youCoins;

        /// <summary>
        /// The setters refresh the labels, so each += or -= in the coroutines updates the display.
        /// </summary>
        private int GirlScore {
            get
            {
                return girlScore;
            }
            set
            {
                girlScore = value;
                girlScoreIndicator.text = girlScore.ToString("f0");
            }
        }

        private int YouScore {
            get
            {
                return youScore;
            }
            set {
                youScore = value;
                youScoreIndicator.text = youScore.ToString("f0");
            }
        }

        public int GirlCoins
        {
            get
            {
                return girlCoins;
            }
            set
            {
                girlCoins = value;
                girlsCoinsIndicator.text = girlCoins.ToString();
            }
        }

        /// <summary>
        /// Points of the face-down card. They are kept out of GirlScore until PressStand adds them.
        /// </summary>
        private int pointsForGirlFirstCard;

        private Card girlFirstCard;

        /// <summary>
        /// Set by PressStand. Until then AddScoreGirl only adds points and never decides the round.
        /// </summary>
        private bool yourStepComplete = false;

        /// <summary>
        /// Cards drawn this round, indexed [rank, suit]. StartGame clears it.
        /// </summary>
        private bool[,] dealtCards = new bool[13,4];

        /// <summary>
        /// Index of the player's latest card position. It starts at 1 after the two opening cards,
        /// and PressHit increments it before using it as an index into youCardPositions.
        /// </summary>
        private int youStep = 1;

        /// <summary>
        /// Same scheme for the opponent. GirlStep increments it before indexing girlCardPositions.
        /// </summary>
        private int girlStep = 1;

        private bool canHit = true;

        /// <summary>
        /// Sorting order for the next card. It rises so later cards draw on top, and
        /// ClearPreviousGame resets it to 200.
        /// </summary>
        private int cardLayer = 200;

        /// <summary>
        /// Number of the player's aces still counted as 11 that can each be lowered by 10.
        /// </summary>
        [SerializeField]
        private int youAce = 0;

        [SerializeField]
        private int girlAce = 0;

        /// <summary>
        /// Waits, then adds the points. A single subtraction of 10 lowers one ace to 1 if the total
        /// passes 21, so A(11) + 9 + 5 = 25 becomes 15.
        /// </summary>
        private System.Collections.IEnumerator AddScoreYou(int _score, float _time)
        {
            yield return new WaitForSeconds(_time);

            if (_score == 11)
            {
                youAce += 1;
            }
            YouScore += _score; 

            if (YouScore > 21 && youAce > 0)
            {
                YouScore -= 10;
                youAce--;
            }

            // Hit comes back only after a hit card (youStep > 1), while the score is still at most
            // 21 and youStep is below 4. The opening cards leave Hit as ClearPreviousGame set it.
            if (youStep > 1 && YouScore <= 21 && youStep < 4)
            {
                buttonHit.interactable = true;
            }
            buttonStand.interactable = true;

            // A bust ends the round at once, and the pot goes to the opponent.
            if (YouScore > 21)
            {
                Lose();
            }
        }

        /// <summary>
        /// Same ace handling as AddScoreYou. Before stand it only scores. After stand, each card
        /// comes back here and decides whether to draw again or end the round.
        /// </summary>
        private System.Collections.IEnumerator AddScoreGirl(int _score, float _time)
        {
            yield return new WaitForSeconds(_time);

            if (_score == 11)
            {
                girlAce += 1;
            }
            GirlScore += _score;

            if (GirlScore > 21 && girlAce > 0)
            {
                GirlScore -= 10;
                girlAce -= 1;
            }

            if (yourStepComplete)
            {
                // Draws while steps remain and the score is below both the player's score and 21.
                // For example, 17 against 18 draws again.
                if (girlStep < 4 && GirlScore < YouScore && GirlScore < 21)
                {
                    GirlStep();
                }
                else if (GirlScore > 21)
                {
                    Win();
                }
                else
                {
                    // Otherwise the higher score wins. This includes running out of steps while
                    // still behind, which gives Win.
                    if (GirlScore > YouScore)
                    {
                         Lose();
                    }
                    if (GirlScore < YouScore)
                    {
                         Win();
                         Debug.LogWarning("Win?");
                    }
                    if (GirlScore == YouScore)
                    {
                        // On a tie the opponent draws again below 17 if steps remain. A tie at 21
                        // falls through to Draw.
                        if (GirlScore < 17 && girlStep < 4)
                        {
                            GirlStep();
                        }
                        else
                        {
                            Draw();
                        }
                    }
                }
            }
        }

        // Start is called before the first frame update
        void Start()
        {
            // The YouCoins = YouCoins line passes the getter's value through the setter, which
            // refreshes the label and rewrites the keys.
            GirlCoins = config.GirlsCoins;
            YouCoins = YouCoins;

            int tryState = PlayerPrefs.GetInt("TrystGirlState");
            // Seconds since the Unix epoch minus the saved exit time. A missing key reads as 0,
            // which gives a huge gap, so nothing is restored. Girl.TryLoad reads the same keys.
            int time = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds - PlayerPrefs.GetInt("TrystExitTime");
            if (time < 3600)
            {

                if (tryState > 0)
                {
                    girl.GetComponent<Animator>().SetInteger("State", tryState);
                }

                GirlCoins = PlayerPrefs.GetInt("TrystGirlCoins");
            }

            SetBetButtons();
        }

        private void StartGame()
        {
            // Every card is marked undealt, so each round draws from a full 52-card deck.
            for (var i = 0; i < 13; i++)
            {
                for (var j = 0; j < 4; j++)
                {
                    dealtCards[i, j] = false;
                }
            }

            buttonBet1.gameObject.SetActive(false);
            buttonBet5.gameObject.SetActive(false);
            buttonBet20.gameObject.SetActive(false);
            buttonDeal.gameObject.SetActive(false);

            girlScoreIndicator.gameObject.SetActive(true);
            youScoreIndicator.gameObject.SetActive(true);

            coins.ShowMaximum(false);
            coins.MakeGirlBid();
            // Invoke deals at half-second steps: player, opponent, player, opponent, then Hit and
            // Stand appear. The methods are named as strings, so renaming any of them breaks the
            // schedule without an error.
            Invoke("GiveYouFirstCard", 0.5f);
            Invoke("GiveGirlFirstCard", 1f);
            Invoke("GiveYouSecondCard", 1.5f);
            Invoke("GiveGirlSecondCard", 2f);
            Invoke("EnableButtons", 2.5f);
        }

        private void GiveYouFirstCard()
        {
            var pr = nextCard;
            StartCoroutine(AddScoreYou(pr.Points, 1 / config.CardSpeed));
            GiveCard(pr.Sprite, youCardPositions[0].position, true);
        }

        private void GiveGirlFirstCard()
        {
            var pr = nextCard;
            // Dealt face down with Open false. Its points are held back until PressStand flips the
            // card and scores it.
            pointsForGirlFirstCard = pr.Points;

            var card = GiveCard(pr.Sprite, girlCardPositions[0].position, false);
            girlFirstCard = card.GetComponent<Card>();
        }

        private void GiveYouSecondCard()
        {
            var pr = nextCard;
            StartCoroutine(AddScoreYou(pr.Points, 1/ config.CardSpeed));
            GiveCard(pr.Sprite, youCardPositions[1].position, true);
        }

        private void GiveGirlSecondCard()
        {
            var pr = nextCard;
            StartCoroutine(AddScoreGirl(pr.Points, 1/ config.CardSpeed));
            GiveCard(pr.Sprite, girlCardPositions[1].position, true);
        }

        private void OpenGirlFirstCard()
        {
            girlFirstCard.Rotate();
        }

        private GameObject GiveCard(Sprite _sprite, Vector3 _finishPosition, bool _open)
        {
            // The card's fields are set before its Start runs; that Start reads Config and begins
            // the move from the deck.
            GameObject thisCard = Instantiate(card, deckTransform.position, Quaternion.identity);
            var spriteRenderer = thisCard.GetComponent<SpriteRenderer>();
            spriteRenderer.sortingOrder = cardLayer;
            cardLayer++;
            thisCard.GetComponent<Card>().CardSprite = _sprite;
            thisCard.GetComponent<Card>().FinishPosition = _finishPosition;
            thisCard.GetComponent<Card>().Open = _open;
            thisCard.GetComponent<Card>().Config = config;
            return thisCard;
        }

        private void EnableButtons()
        {
            buttonHit.gameObject.SetActive(true);
            buttonStand.gameObject.SetActive(true);
        }

        private CardPropetries nextCard
        {
            // Picks a random rank and suit, repeating until the pair is not yet dealt this round,
            // then marks it dealt. The more cards are out, the more tries this can take.
            get
            {
                var drawn = new CardPropetries();
                Sprite sprite = null;
                int points = 0;
                bool complete = false;
                while (!complete)
                {
                    int rank = (int) (Random.value * 13);
                    int suit = (int) (Random.value * 4);
                    if (dealtCards[rank,suit] == false)
                    {
                        sprite = CardSprites[rank].Sprites[suit];
                        points = CardSprites[rank].Points;
                        dealtCards[rank,suit] = true;
                        complete = true;
                    }
                }

                drawn.Sprite = sprite;
                drawn.Points = points;

                return drawn;
            }
        }

        public void PressBid(int _value)
        {
            // Checks only the player's coins. AddCoins applies the maximum and opponent limits,
            // and AddBet deducts from YouCoins. Deal appears at once but becomes clickable only
            // 0.8 s later through ButtonDealOn.
            if (YouCoins >= _value)
            {
                coins.AddCoins(_value);
                buttonDeal.gameObject.SetActive(true);

                Invoke("ButtonDealOn", 0.8f);
            }
        }

        public void PressMaxBet()
        {
            // Tops the bet up to MaximumBid. With MaximumBid 12 and a bet of 0 this gives 12,
            // which AddCoins turns into one coin of 10.
            int maxBetVal = config.MaximumBid - coins.Bet;
            if (YouCoins >= maxBetVal)
            {
                coins.AddCoins(maxBetVal);
                buttonDeal.gameObject.SetActive(true);

                Invoke("ButtonDealOn", 0.8f);
            }
        }

        public void PressDeal()
        {
            StartGame();
        }

        public void PressStand()
        {
            // Set before the coroutine so that AddScoreGirl decides the round once the hidden
            // card's points land 0.5 s later.
            yourStepComplete = true;
            OpenGirlFirstCard();
            StartCoroutine(AddScoreGirl(pointsForGirlFirstCard, 0.5f));
            buttonHit.gameObject.SetActive(false);
            buttonStand.gameObject.SetActive(false);
        }

        public void PressHit()
        {
            // Both buttons stay locked until AddScoreYou runs a second later, so no second card
            // can be drawn before this one is scored.
            buttonHit.interactable = false;
            buttonStand.interactable = false;

            youStep++;
            var pr = nextCard;
            StartCoroutine(AddScoreYou(pr.Points, 1));
            GiveCard(pr.Sprite, youCardPositions[youStep].position, true);
        }

        public void PressExit()
        {
            // Stores the opponent's state, coins and exit time before loading scene index 2.
            girl.Save();

            SceneManager.LoadScene(2);
        }

        public void PressNext()
        {
            ClearPreviousGame();

            // An opponent with no coins loses an item, and Remove pays her its price. She buys the
            // last removed item back through Dress if she holds more than its price plus 12. For
            // example, with ShoePrices[0] = 20, 33 coins at State 1 buys it back and leaves 13.
            if (GirlCoins == 0)
            {
                girl.Remove();
            }

            if (girl.State > 0 && GirlCoins > girl.ShoePrices[girl.State - 1] + 12)
            {
                girl.Dress();
            }
            
        }

        private void ButtonDealOn()
        {
            buttonDeal.interactable = true;
        }

        private void ClearPreviousGame()
        {
            // Destroys every Card in the scene and resets the round state. The bet is not touched
            // here because Win, Lose or Draw has already cleared it.
            var array = FindObjectsOfType<Card>();
            foreach (var card in array)
            {
                Destroy(card.gameObject);
            }

            GirlScore = 0;
            YouScore = 0;
            pointsForGirlFirstCard = 0;
            youStep = 1;
            girlStep = 1;
            canHit = true;
            yourStepComplete = false;
            cardLayer = 200;
            youAce = 0;
            girlAce = 0;

            windowLose.SetActive(false);
            windowWin.SetActive(false);
            windowDraw.SetActive(false);
            buttonStand.interactable = true;
            buttonHit.interactable = true;
            buttonHit.gameObject.SetActive(false);
            buttonStand.gameObject.SetActive(false);
            buttonBet1.gameObject.SetActive(true);
            buttonBet5.gameObject.SetActive(true);
            buttonBet20.gameObject.SetActive(true);
            girlScoreIndicator.gameObject.SetActive(false);
            youScoreIndicator.gameObject.SetActive(false);
        }

        private void Lose()
        {
            windowLose.SetActive(true);
            buttonStand.interactable = false;
            buttonHit.gameObject.SetActive(false);
            buttonStand.gameObject.SetActive(false);

            // The pot holds both stakes, so the winner takes Bet * 2; a bet of 10 returns 20.
            // Clear must come after this because it zeroes Bet.
            GirlCoins += coins.Bet * 2;
            coins.Clear();
        }

        private void Win()
        {
            // The player takes the whole pot. The stake was already deducted when it was placed.
            YouCoins += coins.Bet * 2;
            coins.Clear();
            windowWin.SetActive(true);
        }

        private void Draw()
        {
            windowDraw.SetActive(true);

            // Each side gets its own stake back.
            GirlCoins += coins.Bet;
            YouCoins += coins.Bet;
            coins.Clear();
        }

        private void GirlStep()
        {
            // Deals the next opponent card face up. Its coroutine returns to AddScoreGirl, which
            // forms the drawing loop.
            girlStep++;
            var pr = nextCard;
            StartCoroutine(AddScoreGirl(pr.Points, 0.6f));
            GiveCard(pr.Sprite, girlCardPositions[girlStep].position, true);
        }

        void Update()
        {
            // R and D call Remove and Dress directly, outside the round logic.
            if (Input.GetKeyDown(KeyCode.R))
            {
                girl.Remove();
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                girl.Dress();
            }
        }

        private void SetBetButtons()
        {
        }
    }
}
