/*
 * Sells coins, diamonds, gold boosters and room unlocks through Unity IAP, and also spends in-game
 * gold on mood boosters, rooms and skins. Gold and diamond balances live in PlayerPrefs as the
 * plain value plus two derived keys; the getters compare the three, and the setters write all
 * three and refresh the UI texts. A store purchase starts in a Buy method and goes to
 * BuyProductID. The result comes back later to ProcessPurchase or OnPurchaseFailed, which credit
 * balances, report to GameAnalytics and hide the loading screen through InformAboutComplete.
 * OnInitialized must have set controller and extensions before any store purchase can start, and
 * SetPrice must come before the gold-priced room and skin purchases.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using GameAnalyticsSDK;
using Core;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Product ids registered in InitializePurchasing and matched in ProcessPurchase by ordinal
    /// comparison, so the text must equal the store's id exactly.
    /// </summary>
    public static string kProductID500 = "coins_500";
    public static string kProductID1000 = "coins_1000";
    public static string kProductID2500 = "coins_2500";
    public static string kProductID5000 = "coins_5000";
    public static string kProductID10000 = "coins_10000";
    public static string kProductID20000 = "coins_20000";
    public static string kProductID30000 = "coins_30000";
    public static string kProductID50000 = "coins_50000";

    /// <summary>
    /// Consumables; ProcessPurchase pushes the RetsoobDlogEmit expiry forward for them.
    /// </summary>
    public static string booster_gold1 = "booster_gold1";
    public static string booster_gold2 = "booster_gold2";
    public static string booster_gold3 = "booster_gold3";

    /// <summary>
    /// Registered as non-consumables; ProcessPurchase stores each id as a PlayerPrefs key and
    /// raises OnPurchase with it.
    /// </summary>
    public static string unlock_room40 = "unlock_room40";
    public static string unlock_room41 = "unlock_room41";
    public static string unlock_room42 = "unlock_room42";

    /// <summary>
    /// Each diamond id adds the number in its name to Diamond when ProcessPurchase handles it.
    /// </summary>
    public static string diamond1 = "diamond_1";
    public static string diamond5 = "diamond_5";
    public static string diamond10 = "diamond_10";
    public static string diamond25 = "diamond_25";
    public static string diamond50 = "diamond_50";
    public static string diamond100 = "diamond_100";

    [SerializeField]
    private GameObject window;
    [SerializeField]
    private GameObject windowNoMoney;
    [SerializeField]
    private Text goldIndicator;
    [SerializeField]
    private Text goldIndicator2;
    [SerializeField]
    private Text discountIndicator;
    [SerializeField]
    private GameObject loadingScreen;
    [SerializeField]
    private Text diamondIndicatorText;

    /// <summary>
    /// Looked up in OnEnable and again in Start. The Gold and Diamond getters read its UserName
    /// when logging, and the Discount keys and room unlock ids use its GirlName.
    /// </summary>
    private GameController gameController;
    
    /// <summary>
    /// Gold cost used by BuyUnlockRoom and BuySkin, set through SetPrice and kept until set again.
    /// </summary>
    private int price;
    /// <summary>
    /// Raised with the product id or skin name after a room unlock or skin is granted.
    /// </summary>
    public event Action<string> OnPurchase;
    public bool NecessaryThanks = false;
    /// <summary>
    /// Raised by SelectGoods with the value the button passes.
    /// </summary>
    public event Action<int> OnSelectGoods;

    /// <summary>
    /// Both stay null until OnInitialized runs, and IsInitialized needs both.
    /// </summary>
    private IStoreController controller;
    private IExtensionProvider extensions;
    /// <summary>
    /// Cached balances; the getters refresh them from PlayerPrefs.
    /// </summary>
    private int gold;
    private int diamond;
    private int discount;

    #region Properties
    public int Gold
    {
        get
        {
            // With no Gold key the cached field is returned unchanged, which is 0 before any
            // setter has run.
            if (PlayerPrefs.HasKey("Gold"))
            {
                // The setter stores gold g as Gold = g, LastPlaceId = 12g + 1861 and
                // CurrentPlaceId = 14g + 1961. These lines invert both derived keys: for g = 100,
                // LastPlaceId is 3061, CurrentPlaceId is 3361, and both give back 100.
                float value1 = PlayerPrefs.GetInt("Gold");
                float value2 = (PlayerPrefs.GetInt("LastPlaceId") - 1861f) / 12f;
                float value3 = (PlayerPrefs.GetInt("CurrentPlaceId") - 1961f) / 14;
                // If either derived key is off by more than 0.001, the Gold key wins, and
                // assigning it through the setter rewrites both derived keys and the UI texts.
                if (Mathf.Abs(value1 - value2) > 0.001f || Mathf.Abs(value1 - value3) > 0.001f)
                {
                    Gold=PlayerPrefs.GetInt("Gold");
                    Debug.LogWarning("Gold was chitering!");
                    Debug.LogWarning("Gold was chitering. On Gold Info: Username: "+gameController.UserName+"\n Time: "+DateTime.Now+" Gold = "+Gold+"; PrefsGold = "+
                        PlayerPrefs.GetInt("Gold") +"; LastPlaceId = "+PlayerPrefs.GetInt("LastPlaceId")+"; CurrentPlaceId = "+PlayerPrefs.GetInt("CurrentPlaceId"));
                }
                else{gold = (PlayerPrefs.GetInt("LastPlaceId") - 1861) / 12;}
            }
            return gold;
        }
        set
        {
            // Every write updates both gold texts, so both indicators must be assigned before Gold
            // is set.
            gold = value;
            goldIndicator.text = gold.ToString();
            goldIndicator2.text = gold.ToString();
            PlayerPrefs.SetInt("Gold", gold);
            PlayerPrefs.SetInt("LastPlaceId", gold * 12 + 1861);
            PlayerPrefs.SetInt("CurrentPlaceId", gold * 14 + 1961);
        }
    }
    public int Diamond
    {
        get
        {
            if (PlayerPrefs.HasKey("Diamond"))
            {
                
                // Same scheme as Gold: diamonds d are also saved as LastRain = 312d + 1367 and
                // ClockType = 4318d + 2261, e.g. d = 2 gives 1991 and 10897.
                float value1 = PlayerPrefs.GetInt("Diamond");
                float value2 = (PlayerPrefs.GetInt("LastRain") - 1367f) / 312f;
                float value3 = (PlayerPrefs.GetInt("ClockType") - 2261f) / 4318;
                // Unlike Gold, a mismatch here only logs a warning; the value is taken from
                // LastRain either way and PlayerPrefs are not rewritten.
                if (Mathf.Abs(value1-value2)>0.001f || Mathf.Abs(value1-value3)>0.001f)
                {
                    diamond = (PlayerPrefs.GetInt("LastRain") - 1367) / 312;
                    Debug.LogWarning("diamond was chitering. Info: Username: " + gameController.UserName + "\n Time: " + DateTime.Now + " Diamond = " + diamond);
                }
                else
                { diamond = (PlayerPrefs.GetInt("LastRain") - 1367) / 312; }
            }
            return diamond;
        }
        set
        {
            diamond = value;
            diamondIndicatorText.text = diamond.ToString();
            PlayerPrefs.SetInt("Diamond", diamond);
            PlayerPrefs.SetInt("LastRain", diamond * 312+1367);
            PlayerPrefs.SetInt("ClockType", diamond * 4318 + 2261);
        }
    }
    public int Discount
    {
        get
        {
            int value = 0;
            // The stored discount counts only on the day it was set, encoded as month*31 + day (5
            // March gives 98). On any other day, or with no date stored (GetInt gives 0, below the
            // minimum of 32), the getter returns 0.
            if (PlayerPrefs.GetInt(gameController.GirlName+"TodayDiscountDate") == DateTime.Now.Month * 31 + DateTime.Now.Day)
            {
                value = PlayerPrefs.GetInt(gameController.GirlName + "TodayDiscount");
            }
            return value;
        }
        set
        {
            // Keys are prefixed with the current GirlName, so each girl keeps her own discount for
            // the day.
            PlayerPrefs.SetInt(gameController.GirlName + "TodayDiscountDate", DateTime.Now.Month * 31 + DateTime.Now.Day);
            PlayerPrefs.SetInt(gameController.GirlName + "TodayDiscount", value);
            discount = value;
            discountIndicator.text = discount.ToString();
        }
    }

    // A price less today's Discount percentage.
    public int Discounted(int _price)
    {
        // Integer arithmetic truncates: 99 at a 10 percent discount gives 99*90/100 = 89.
        return _price * (100 - Discount) / 100;
    }
    #endregion
    void OnEnable()
    {
        // Found before the checks below because the warning log reads its UserName.
        gameController = FindObjectOfType<GameController>();
        // Starts store setup while no controller is set; the store answers later through
        // OnInitialized or OnInitializeFailed.
        if (controller == null)
        {
            InitializePurchasing();
        }
        // Same consistency check as the Gold getter; both branches assign through the setter, so
        // the gold texts show the stored balance as soon as the object is enabled.
        if (PlayerPrefs.HasKey("Gold"))
        {
            float value1 = PlayerPrefs.GetInt("Gold");
            float value2 = (PlayerPrefs.GetInt("LastPlaceId") - 1861f) / 12f;
            float value3 = (PlayerPrefs.GetInt("CurrentPlaceId") - 1961f) / 14;
            if (Mathf.Abs(value1 - value2) > 0.001f || Mathf.Abs(value1 - value3) > 0.001f)
            {
                Gold = PlayerPrefs.GetInt("Gold");
                Debug.LogWarning("Gold was chitering!");
                Debug.LogWarning("Gold was chitering. On Enable Info: Username: " + gameController.UserName + "\n Time: " + DateTime.Now + " Gold = " + Gold + "; PrefsGold = " +
                    PlayerPrefs.GetInt("Gold") + "; LastPlaceId = " + PlayerPrefs.GetInt("LastPlaceId") + "; CurrentPlaceId = " + PlayerPrefs.GetInt("CurrentPlaceId"));
            }
            else
            { Gold = (PlayerPrefs.GetInt("LastPlaceId") - 1861) / 12; }
        }
        // Runs the getter and then the setter, which refreshes the diamond text and rewrites all
        // three diamond keys, creating them on first run from the cached value.
        Diamond = Diamond;
        // Only shows the value; the discount field itself is filled by the Discount setter.
        discountIndicator.text = Discount.ToString();
    }

    void Start()
    {
        // Repeats the lookup done in OnEnable.
        gameController = FindObjectOfType<GameController>();
    }
    /// <summary>
    /// Registers each product id with its type and starts asynchronous initialization; success
    /// arrives in OnInitialized and failure in OnInitializeFailed.
    /// </summary>
    public void InitializePurchasing()
    {
        // Skips a second setup once the store has answered.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(kProductID500, ProductType.Consumable);
        builder.AddProduct(kProductID1000, ProductType.Consumable);
        builder.AddProduct(kProductID2500, ProductType.Consumable);
        builder.AddProduct(kProductID5000, ProductType.Consumable);
        builder.AddProduct(kProductID10000, ProductType.Consumable);
        builder.AddProduct(kProductID20000, ProductType.Consumable);
        builder.AddProduct(kProductID30000, ProductType.Consumable);
        builder.AddProduct(kProductID50000, ProductType.Consumable);

        builder.AddProduct(diamond1, ProductType.Consumable);
        builder.AddProduct(diamond5, ProductType.Consumable);
        builder.AddProduct(diamond10, ProductType.Consumable);
        builder.AddProduct(diamond25, ProductType.Consumable);
        builder.AddProduct(diamond50, ProductType.Consumable);
        builder.AddProduct(diamond100, ProductType.Consumable);

        builder.AddProduct(booster_gold1, ProductType.Consumable);
        builder.AddProduct(booster_gold2, ProductType.Consumable);
        builder.AddProduct(booster_gold3, ProductType.Consumable);

        // Non-consumables keep a receipt, which HasProduct checks.
        builder.AddProduct(unlock_room40, ProductType.NonConsumable);
        builder.AddProduct(unlock_room41, ProductType.NonConsumable);
        builder.AddProduct(unlock_room42, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }
    private bool IsInitialized()
    {
        return controller != null && extensions != null;
    }

    #region Buttons
    public void PressShow(bool _value)
    {
        // Opens or closes the shop window according to the value passed in.
        window.SetActive(_value);
    }
    public void SelectGoods(int _value)
    {
        if (OnSelectGoods != null)
            OnSelectGoods(_value);
    }
    public void Buy500()
    {
        BuyProductID(kProductID500);
        // The loading screen is shown only on macOS and iOS players; InformAboutComplete hides it
        // when the store reports back.
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            loadingScreen.SetActive(true);
    }
    public void Buy1000()
    {
        BuyProductID(kProductID1000);
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            loadingScreen.SetActive(true);
    }
    public void Buy2500()
    {
        BuyProductID(kProductID2500);
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            loadingScreen.SetActive(true);
    }
    public void Buy5000()
    {
        BuyProductID(kProductID5000);
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            loadingScreen.SetActive(true);
    }
    public void Buy10000()
    {
        BuyProductID(kProductID10000);
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            loadingScreen.SetActive(true);
    }
    public void Buy20000()
    {
        BuyProductID(kProductID20000);
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            loadingScreen.SetActive(true);
    }
    public void Buy30000()
    {
        BuyProductID(kProductID30000);
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            loadingScreen.SetActive(true);
    }
    public void Buy50000()
    {
        BuyProductID(kProductID50000);
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            loadingScreen.SetActive(true);
    }
    //Diamond
    public void BuyDiamond1()
    {
        BuyProductID(diamond1);
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            loadingScreen.SetActive(true);
    }
    public void BuyDiamond5()
    {
        BuyProductID(diamond5);
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            loadingScreen.SetActive(true);
    }
    public void BuyDiamond10()
    {
        BuyProductID(diamond10);
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            loadingScreen.SetActive(true);
    }
    public void BuyDiamond25()
    {
        BuyProductID(diamond25);
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            loadingScreen.SetActive(true);
    }
    public void BuyDiamond50()
    {
        BuyProductID(diamond50);
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            loadingScreen.SetActive(true);
    }
    public void BuyDiamond100()
    {
        BuyProductID(diamond100);
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            loadingScreen.SetActive(true);
    }
    // Booster (Gold)
    public void BuyBoosterGold1()
    {
        BuyProductID(booster_gold1);
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            loadingScreen.SetActive(true);
    }
    public void BuyBoosterGold2()
    {
        BuyProductID(booster_gold2);
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            loadingScreen.SetActive(true);
    }
    public void BuyBoosterGold3()
    {
        BuyProductID(booster_gold3);
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            loadingScreen.SetActive(true);
    }
    // Booster (Mood)
    public void BuyBoosterMood1()
    {
        // Mood boosters cost gold, not real money: 250, 500 or 750 gold for 24, 72 or 120 extra
        // hours.
        if(Gold >= 250)
        {
            Gold -= 250;
            // Integer division of BoosterMoodTime by 3600 keeps whole units that are added as
            // hours: 5400 gives 1, so the expiry becomes now plus 25 hours, stored as seconds
            // since 1970 in RetsoobDoomEmit.
            int value = gameController.BoosterMoodTime / 3600;
            PlayerPrefs.SetInt("RetsoobDoomEmit", (int)(DateTime.UtcNow.AddHours(value + 24) - new DateTime(1970, 1, 1)).TotalSeconds);
        }
    }
    public void BuyBoosterMood2()
    {
        if (Gold >= 500)
        {
            Gold -= 500;
            int value = gameController.BoosterMoodTime / 3600;
            PlayerPrefs.SetInt("RetsoobDoomEmit", (int)(DateTime.UtcNow.AddHours(value + 72) - new DateTime(1970, 1, 1)).TotalSeconds);
        }
    }
    public void BuyBoosterMood3()
    {
        if (Gold >= 750)
        {
            Gold -= 750;
            int value = gameController.BoosterMoodTime / 3600;
            PlayerPrefs.SetInt("RetsoobDoomEmit", (int)(DateTime.UtcNow.AddHours(value + 120) - new DateTime(1970, 1, 1)).TotalSeconds);
        }
    }
    //Buy close chapter in game
    public void BuyUnlockRoom(string roomName)
    {
        // price comes from the last SetPrice call; with too little gold the no-money window opens
        // and nothing is stored.
        if (Gold >= price)
        {
            Gold -= price;
            // The id carries the current GirlName, so the same room is unlocked separately for
            // each girl.
            string productId = "unlock_"+roomName + gameController.GirlName;
            // Marks the unlock by writing the length of the StartUserName string, as text, under
            // the id.
            PlayerPrefs.SetString(productId, PlayerPrefs.GetString("StartUserName").Length.ToString());
            if (OnPurchase != null)
                OnPurchase(productId);
        }
        else ShowWindowNoMoney();
    }

    public void BuyUnlockRoomInApp(string roomName)
    {
        // Built the same way as in BuyUnlockRoom; BuyProductID finds it only if that exact id was
        // registered in InitializePurchasing.
        string productId = "unlock_" + roomName + gameController.GirlName;
        BuyProductID(productId);
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            loadingScreen.SetActive(true);
    }
    //Buy skin emotion in chapter
    public void BuySkin(string _skinName)
    {
        // Skins, unlike rooms, are charged at today's discounted price.
        int cost = Discounted(price);
        if (Gold >= cost)
        {
            Gold -= cost;
            PlayerPrefs.SetString(_skinName, PlayerPrefs.GetString("StartUserName").Length.ToString());
            // A second key, the skin name with On appended, is set to 1 next to the ownership key.
            PlayerPrefs.SetInt(_skinName+"On", 1);
            if (OnPurchase != null)
                OnPurchase(_skinName);
        }
        else ShowWindowNoMoney();
    }
    #endregion
    #region Purchase
    public void SetPrice(int value)
    {
        // Must be called before BuyUnlockRoom or BuySkin; the value stays for later purchases.
        price = value;
    }
    private void BuyProductID(string productId)
    {
        
        // A store that has not answered yet, or a missing or unavailable product, ends at
        // InformAboutComplete(false) without starting a purchase.
        if (IsInitialized())
        {
            Product product = controller.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                Debug.LogWarning(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // Asynchronous: the result arrives in ProcessPurchase on success or in
                // OnPurchaseFailed on failure.
                controller.InitiatePurchase(product);
                
            }
            else
            {
                InformAboutComplete(false);
                Debug.LogWarning("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.LogWarning("BuyProductID FAIL. Not initialized.");
            InformAboutComplete(false);
        }
    }

    public void OnInitialized(IStoreController _controller, IExtensionProvider _extensions)
    {
        Debug.LogWarning("OnInitialized: PASS");
        // From here on IsInitialized is true, so BuyProductID and HasProduct can reach the store.
        controller = _controller;
        extensions = _extensions;
    }
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogWarning("OnInitializeFailed InitializationFailureReason:" + error);
        // controller stays null, so the next OnEnable calls InitializePurchasing again.
        InformAboutComplete(false);
    }
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        InformAboutComplete(false);
        // Logs the store-specific id rather than the product id.
        Debug.LogWarning(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
    public bool HasProduct(string productId)
    {
        // For example, to determine whether the user has purchased it if it's a non-consumable:
        if (controller != null)
        {
            Product product = controller.products.WithID(productId);
            // Only a product with a receipt counts; returns false before initialization or for an
            // unknown id.
            if (product != null && product.hasReceipt)
            {
                return true;
            }
        }

        return false;
    }
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Ids are matched in an else-if chain, so one branch runs per purchase; each branch grants
        // the goods, then reports to analytics, then hides the loading screen.
        if (String.Equals(args.purchasedProduct.definition.id, kProductID500, StringComparison.Ordinal))
        {
            // Goes through the Gold setter, so the balance, its two derived keys and both
            // indicators update together.
            Gold += 500;
            SendGameAnalytics(kProductID500, "coins_500", "Coins");
            InformAboutComplete(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductID1000, StringComparison.Ordinal))
        {
            Gold += 1000;
            SendGameAnalytics(kProductID1000, "coins_1000", "Coins");
            InformAboutComplete(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductID2500, StringComparison.Ordinal))
        {
            Gold += 2500;
            SendGameAnalytics(kProductID2500, "coins_2500", "Coins");
            InformAboutComplete(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductID5000, StringComparison.Ordinal))
        {
            Gold += 5000;
            SendGameAnalytics(kProductID5000, "coins_5000", "Coins");
            InformAboutComplete(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductID10000, StringComparison.Ordinal))
        {
            Gold += 10000;
            SendGameAnalytics(kProductID10000, "coins_10000", "Coins");
            InformAboutComplete(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductID20000, StringComparison.Ordinal))
        {
            Gold += 20000;
            SendGameAnalytics(kProductID20000, "coins_20000", "Coins");
            InformAboutComplete(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductID30000, StringComparison.Ordinal))
        {
            Gold += 30000;
            SendGameAnalytics(kProductID30000, "coins_30000", "Coins");
            InformAboutComplete(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductID50000, StringComparison.Ordinal))
        {
            Gold += 50000;
            SendGameAnalytics(kProductID50000, "coins_50000", "Coins");
            InformAboutComplete(true);
        }
        //Diamond
        else if (String.Equals(args.purchasedProduct.definition.id, diamond1, StringComparison.Ordinal))
        {
            // Reads through the getter's consistency check and writes back through the setter,
            // which updates all three diamond keys and the text.
            Diamond += 1;
            SendGameAnalytics(diamond1, "diamond_1", "Diamonds");
            InformAboutComplete(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, diamond5, StringComparison.Ordinal))
        {
            Diamond += 5;
            SendGameAnalytics(diamond5, "diamond_5", "Diamonds");
            InformAboutComplete(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, diamond10, StringComparison.Ordinal))
        {
            Diamond += 10;
            SendGameAnalytics(diamond10, "diamond_10", "Diamonds");
            InformAboutComplete(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, diamond25, StringComparison.Ordinal))
        {
            Diamond += 25;
            SendGameAnalytics(diamond25, "diamond_25", "Diamonds");
            InformAboutComplete(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, diamond50, StringComparison.Ordinal))
        {
            Diamond += 50;
            SendGameAnalytics(diamond50, "diamond_50", "Diamonds");
            InformAboutComplete(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, diamond100, StringComparison.Ordinal))
        {
            Diamond += 100;
            SendGameAnalytics(diamond100, "diamond_100", "Diamonds");
            InformAboutComplete(true);
        }
        // Booster
        else if (String.Equals(args.purchasedProduct.definition.id, booster_gold1, StringComparison.Ordinal))
        {
            int value = gameController.BoosterGoldTime / 3600;
            // Same hour arithmetic as the mood boosters, but based on BoosterGoldTime and stored
            // in RetsoobDlogEmit; the next two branches add 72 and 120 hours.
            PlayerPrefs.SetInt("RetsoobDlogEmit", (int)(DateTime.UtcNow.AddHours(value + 24) - new DateTime(1970, 1, 1)).TotalSeconds);
            SendGameAnalytics(booster_gold1, "booster_24h", "Boosters");
            InformAboutComplete(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, booster_gold2, StringComparison.Ordinal))
        {
            int value = gameController.BoosterGoldTime / 3600;
            PlayerPrefs.SetInt("RetsoobDlogEmit", (int)(DateTime.UtcNow.AddHours(value + 72) - new DateTime(1970, 1, 1)).TotalSeconds);
            SendGameAnalytics(booster_gold2, "booster_3d", "Boosters");
            InformAboutComplete(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, booster_gold3, StringComparison.Ordinal))
        {
            int value = gameController.BoosterGoldTime / 3600;
            PlayerPrefs.SetInt("RetsoobDlogEmit", (int)(DateTime.UtcNow.AddHours(value + 120) - new DateTime(1970, 1, 1)).TotalSeconds);
            SendGameAnalytics(booster_gold3, "booster_5d", "Boosters");
            InformAboutComplete(true);
        }//Chapters
        else if (String.Equals(args.purchasedProduct.definition.id, unlock_room40, StringComparison.Ordinal))
        {
            // Saved under the bare product id, with no girl name, in the same value format
            // BuyUnlockRoom uses.
            PlayerPrefs.SetString(unlock_room40, PlayerPrefs.GetString("StartUserName").Length.ToString());
            if (OnPurchase != null)
                OnPurchase(unlock_room40);
            // The second argument is the item type sent to analytics, here the room's label, and
            // the third is the cart type.
            SendGameAnalytics(unlock_room40, "Swimming pool", "New rooms");
            InformAboutComplete(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, unlock_room41, StringComparison.Ordinal))
        {
            PlayerPrefs.SetString(unlock_room41, PlayerPrefs.GetString("StartUserName").Length.ToString());
            if (OnPurchase != null)
                OnPurchase(unlock_room41);
            SendGameAnalytics(unlock_room41, "Karaoke", "New rooms");
            InformAboutComplete(true);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, unlock_room42, StringComparison.Ordinal))
        {
            PlayerPrefs.SetString(unlock_room42, PlayerPrefs.GetString("StartUserName").Length.ToString());
            if (OnPurchase != null)
                OnPurchase(unlock_room42);
            SendGameAnalytics(unlock_room42, "Buduar", "New rooms");
            InformAboutComplete(true);
        }
        else
        {
            // An unknown id is logged and the loading screen is hidden.
            Debug.LogError(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            InformAboutComplete(false);
        }
        // Returning Complete in every branch, the unrecognized one included, tells Unity IAP the
        // transaction is finished and needs no later confirmation.
        return PurchaseProcessingResult.Complete;
    }
    #endregion
    private void SendGameAnalytics(string productId, string itemType, string cart_type)
    {
        // Looks the product up again to read its receipt and localized price metadata.
        Product purchase = controller.products.WithID(productId);
        string receipt = purchase.receipt;
        string iscoCode = purchase.metadata.isoCurrencyCode;
        // Price in hundredths, e.g. a localized price of 4.99 becomes 499.
        int amount = decimal.ToInt32(purchase.metadata.localizedPrice * 100);
        // The receipt string is parsed into Receipt, and its Payload string is parsed again into
        // PayloadAndroid to get the json and signature fields.
        Receipt json_unity = JsonUtility.FromJson<Receipt>(receipt);
        PayloadAndroid payload = JsonUtility.FromJson<PayloadAndroid>(json_unity.Payload);
        // Reported as a Google Play business event with currency, amount, item type, product id,
        // cart type and the payload's json and signature.
        GameAnalytics.NewBusinessEventGooglePlay(iscoCode, amount, itemType, productId, cart_type, payload.json, payload.signature);
    }
    private void InformAboutComplete(bool success)
    {
        // Hides the loading screen for success and failure alike.
        loadingScreen.SetActive(false);
    }
    public void ShowWindowNoMoney()
    {
        // Opened by BuyUnlockRoom and BuySkin when the gold balance is below the cost.
        windowNoMoney.SetActive(true);
    }
}
