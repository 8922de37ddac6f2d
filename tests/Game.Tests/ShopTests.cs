using System.Reflection;
using Core;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    const int Hour = 3600;

    // An inspector field the scene wired, read by name.
    static T F<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    }

    // The rooms scene with its shop (the Purchaser the room names); the no-money window starts closed.
    static Purchaser Shop()
    {
        World.Fresh();
        World.Rooms();
        Engine.Frame();
        Purchaser shop = Object.FindObjectOfType<Purchaser>();
        F<GameObject>(shop, "windowNoMoney").SetActive(false);
        return shop;
    }

    static GameController Game() { return Object.FindObjectOfType<GameController>(); }

    static bool NoMoney(Purchaser shop) { return F<GameObject>(shop, "windowNoMoney").activeSelf; }

    // The player enters the kitchen (ButtonRoom's press), the roulette holding its two buttons.
    static Room Kitchen()
    {
        Engine.Set(Object.FindObjectOfType<Roulette>(), "buttons", new[] { World.Obj("Roulette0"), World.Obj("Roulette1") });
        Game().LoadRoom("Kitchen");
        Engine.Frame(2); // the bundles come
        return Object.FindObjectOfType<Room>();
    }

    // A component built into the scene, its other inspector fields wired.
    static T Make<T>(string name, params (string, object)[] fields) where T : MonoBehaviour
    {
        T made = null;
        Engine.Build(() =>
        {
            made = World.Ui(name, null).AddComponent<T>();
            foreach (var (field, value) in fields) Engine.Set(made, field, value);
            World.Wire(made);
        });
        return made;
    }

    // A store that delivers: code among the tests only, with receipts the test builds.
    class PayingStore : IStoreController, IExtensionProvider
    {
        public IStoreListener Listener;
        public ProductCollection products { get; set; }
        public void InitiatePurchase(Product product) { Listener.ProcessPurchase(new PurchaseEventArgs(product)); }
    }

    static Product Paid(string id)
    {
        string receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"T1\",\"Payload\":\"{\\\"json\\\":\\\"order " + id + "\\\",\\\"signature\\\":\\\"sig\\\"}\"}";
        return new Product(new ProductDefinition(id, ProductType.Consumable), new ProductMetadata(1.99m, "EUR"), receipt);
    }

    // E1 unpaid: the billing stand-in refuses every Buy*; nothing is credited and the loading screen closes.
    [Fact]
    public void UnpaidStoreCreditsNothing()
    {
        Purchaser shop = Shop();
        GameAnalytics.Sent.Clear();
        GameObject loading = F<GameObject>(shop, "loadingScreen");
        loading.SetActive(true);
        shop.Buy500();
        shop.BuyDiamond1();
        shop.BuyBoosterGold1();
        shop.BuyUnlockRoomInApp("room4");
        Assert.False(loading.activeSelf);
        Assert.Equal(30, shop.Gold);
        Assert.Equal(0, shop.Diamond);
        Assert.Equal(0, Game().BoosterGoldTime);
        Assert.False(PlayerPrefs.HasKey("unlock_room40"));
        Assert.Empty(GameAnalytics.Sent);
    }

    // E1 paid: a store that delivers (ProcessPurchase) credits coins, diamonds, the gold booster and the room,
    // raises OnPurchase and sends the analytics event with the receipt's payload.
    [Fact]
    public void DeliveredPurchasesAreCredited()
    {
        Purchaser shop = Shop();
        GameAnalytics.Sent.Clear();
        var store = new PayingStore { Listener = shop, products = new ProductCollection(new[] { Paid("coins_500"), Paid("diamond_10"), Paid("booster_gold1"), Paid("unlock_room40") }) };
        shop.OnInitialized(store, store);
        string bought = null;
        shop.OnPurchase += id => bought = id;

        shop.Buy500();
        shop.BuyDiamond10();
        shop.BuyBoosterGold1();
        shop.BuyUnlockRoomInApp("room4");
        Assert.Equal(530, shop.Gold);
        Assert.Equal(10, shop.Diamond);
        Assert.InRange(Game().BoosterGoldTime, 24 * Hour - 5, 24 * Hour);
        Assert.True(PlayerPrefs.HasKey("unlock_room40"));
        Assert.Equal("unlock_room40", bought);
        Assert.Equal(4, GameAnalytics.Sent.Count);
        Assert.Equal("EUR;199;coins_500;coins_500;Coins;order coins_500;sig", GameAnalytics.Sent[0]);
        Assert.Equal("EUR;199;Swimming pool;unlock_room40;New rooms;order unlock_room40;sig", GameAnalytics.Sent[3]);
    }

    // E2: gold and diamonds show in their texts and keep shadow keys; a hand-edited diamond count is not believed;
    // the mood booster costs gold, adds to the time left and doubles her mood gains; too little gold buys nothing.
    [Fact]
    public void BalanceAndMoodBooster()
    {
        Purchaser shop = Shop();
        GameController game = Game();
        shop.Gold = 800;
        shop.Diamond = 3;
        Assert.Equal("800", F<Text>(shop, "goldIndicator").text);
        Assert.Equal("3", F<Text>(shop, "diamondIndicatorText").text);
        PlayerPrefs.SetInt("Diamond", 99);
        Assert.Equal(3, shop.Diamond);

        shop.BuyBoosterMood1();
        Assert.Equal(550, shop.Gold);
        Assert.InRange(game.BoosterMoodTime, 24 * Hour - 5, 24 * Hour);
        shop.BuyBoosterMood3();
        Assert.Equal(550, shop.Gold);
        shop.BuyBoosterMood2();
        Assert.Equal(50, shop.Gold);
        Assert.InRange(game.BoosterMoodTime, 95 * Hour - 5, 96 * Hour);

        float mood = game.GirlMood, bar = PlayerPrefs.GetFloat("0food");
        game.GirlMood = mood + 10;
        Assert.Equal(mood + 20, game.GirlMood);
    }

    static ButtonGoods Goods(IconMoverType type, int id, int price, int count)
    {
        ButtonGoods goods = Make<ButtonGoods>("Goods" + id, ("type", type), ("id", id), ("price", price), ("count", count));
        F<GameObject>(goods, "selected").SetActive(false);
        return goods;
    }

    // E3 wishes: the first tap selects (and deselects the other goods), the second pays; the icon flies and the
    // wish bar fills a second later; back from the shop she thanks for it.
    [Fact]
    public void WishGoodsTwoTapsAndThanks()
    {
        Purchaser shop = Shop();
        Room room = Kitchen();
        PlayerPrefs.SetInt("TutorialCompleted", 1);
        ButtonGoods food = Goods(IconMoverType.Wishes, 11, 20, 3);
        ButtonGoods other = Goods(IconMoverType.Wishes, 12, 20, 3);
        Engine.Frame();
        float bar = PlayerPrefs.GetFloat("0food");

        other.OnPress();
        food.OnPress();
        Assert.True(F<GameObject>(food, "selected").activeSelf);
        Assert.False(F<GameObject>(other, "selected").activeSelf);
        food.OnPress();
        Assert.Equal(10, shop.Gold);
        Assert.False(F<GameObject>(food, "selected").activeSelf);
        MoveToPoint icon = food.GetComponentInChildren<MoveToPoint>();
        Assert.NotNull(icon);
        Engine.Frame(60);
        Assert.True(icon == null);
        Assert.Equal(bar + 3, PlayerPrefs.GetFloat("0food"));
        Assert.True(F<GameObject>(food, "icon").activeSelf);

        var back = World.Make<ButtonBackFromShop>("BackFromShop");
        Engine.Set(back, "room", room);
        back.SetFromRoom(true);
        back.Press();
        Assert.False(shop.NecessaryThanks);
        Assert.True(PlayerPrefs.HasKey("0ThanksForResoursesCulldown"));
    }

    // E3 other goods: too little gold opens the no-money window; a gacha ticket is bought through EveryDayBonus;
    // a coin pack goes to the Purchaser (unpaid here).
    [Fact]
    public void TicketAndCoinGoods()
    {
        Purchaser shop = Shop();
        Engine.Set(Object.FindObjectOfType<EveryDayBonus>(), "windowBuySettings", new[] { new WindowBuySettings { Price = 25 }, new WindowBuySettings(), new WindowBuySettings() });
        ButtonGoods ticket = Goods(IconMoverType.Gacha, 41, 25, 1);
        ButtonGoods coins = Goods(IconMoverType.Coins, 51, 0, 500);
        Engine.Frame();
        shop.Gold = 20;
        ticket.OnPress();
        Assert.True(NoMoney(shop));
        Assert.False(F<GameObject>(ticket, "selected").activeSelf);

        shop.Gold = 40;
        ticket.OnPress();
        ticket.OnPress();
        Engine.Frame(60);
        Assert.Equal(15, shop.Gold);
        Assert.Equal(1, PlayerPrefs.GetInt("GachaRegular"));

        coins.OnPress();
        coins.OnPress();
        Assert.Equal(15, shop.Gold);
    }

    // E4: a room that needs two hours of super mood stays shut until Tryst's clock has run that long; then
    // Press buys it for coins (refused while gold is short), unlocks it and raises her mood.
    [Fact]
    public void UnlockRoomAfterSuperMood()
    {
        Purchaser shop = Shop();
        GameController game = Game();
        RoomPropetries kitchen = game.roomPropetries[0];
        kitchen.Price = new[] { 300, 300, 300 };
        kitchen.TimeGoodMoodForOpen = new[] { 2f, 2f, 2f };
        kitchen.buttonPrefab.GetComponent<ButtonRoom>().productId = "unlock_kitchen";
        PlayerPrefs.SetString("SelectedRoom", "Kitchen");
        ButtonUnlockRoom unlock = Object.FindObjectOfType<ButtonUnlockRoom>();
        GameObject window = World.Obj("WindowUnlock");
        unlock.transform.SetParent(window.transform);
        F<GameObject>(unlock, "heart").SetActive(false);
        Button button = unlock.GetComponent<Button>();

        unlock.UpdateState();
        Assert.False(button.interactable);
        game.GirlMood = 850;
        unlock.UpdateState();
        Assert.False(button.interactable);
        PlayerPrefs.SetInt("0SuperMoodTime", PlayerPrefs.GetInt("0SuperMoodTime") - 2 * Hour);
        unlock.UpdateState();
        Assert.True(button.interactable);
        Assert.Equal("300", F<GameObject>(unlock, "price").GetComponentInChildren<Text>().text);

        unlock.Press();
        Assert.True(NoMoney(shop));
        Assert.False(PlayerPrefs.HasKey("unlock_kitchen0"));
        shop.Gold = 400;
        unlock.Press();
        Assert.Equal(100, shop.Gold);
        Assert.True(PlayerPrefs.HasKey("unlock_kitchen0"));
        Assert.False(window.activeSelf);
        Assert.True(F<GameObject>(unlock, "heart").activeSelf);
        Assert.Equal(950, game.GirlMood);
        Assert.True(F<GameObject>(unlock, "unlocked").activeSelf);
        Object.FindObjectOfType<Room>().GoToOtherRoom("Kitchen"); // the bought room's price is hidden now
    }

    // E5: an unowned skin shows a preview and the buy button; buying is refused without the gold, then the skin
    // is bought, put on in the room's bundle and gives love; the default button takes it off, the skin's puts it on.
    [Fact]
    public void PreviewBuyWearAndTakeOffSkin()
    {
        Purchaser shop = Shop();
        Room room = Kitchen();
        Engine.Set(Object.FindObjectOfType<BaloonsController>(), "baloonPrefabs", new[] { Engine.Asset("Baloon") });
        const string dress = "skin0kitchendress";
        var look = new BundleSkin { Name = dress, EnableObject = World.Obj("Dress"), DisableObject = World.Obj("Plain") };
        Make<BundleSkins>("BundleSkins", ("bundleSkins", new[] { look }));
        SkinButtonsController skins = Make<SkinButtonsController>("Skins", ("buttonGroups", new[] { World.Obj("0Kitchen"), World.Obj("0Badroom") }));
        GameObject buyWindow = F<GameObject>(skins.ButtonBuySkin, "windowBuySkin");
        Engine.Set(skins, "skinBuyWindow", buyWindow);
        skins.ButtonBuySkin.gameObject.SetActive(false);
        buyWindow.SetActive(false);
        ButtonSkin wear = Make<ButtonSkin>("Wear", ("skinButtonsController", skins), ("defaultSkin", false), ("skinName", dress), ("price", 300), ("framesOthers", new GameObject[0]));
        ButtonSkin plain = Make<ButtonSkin>("Plain", ("skinButtonsController", skins), ("skinName", dress), ("framesOthers", new[] { F<GameObject>(wear, "frame") }));
        Engine.Frame();

        skins.SetSkinButtons();
        Assert.True(skins.HasSkins("Kitchen"));
        Assert.False(GameObject.Find("0Badroom") != null);
        wear.OnPress();
        Assert.Equal(dress, room.PreviewSkinName);
        Assert.Equal(1, PlayerPrefs.GetInt(dress + "Preview"));
        Assert.True(skins.ButtonBuySkin.gameObject.activeSelf);
        Assert.Equal(300, skins.ButtonBuySkin.Price);
        skins.ButtonBuySkin.OnPress();
        Assert.True(NoMoney(shop));
        Assert.False(buyWindow.activeSelf);

        shop.Gold = 250;
        shop.Discount = 20; // 20% off: the 300-gold skin costs 240
        skins.ButtonBuySkin.OnPress();
        Assert.True(buyWindow.activeSelf);
        skins.PressPurchaseSkin();
        Assert.Equal(10, shop.Gold);
        Assert.False(buyWindow.activeSelf);
        Assert.False(skins.ButtonBuySkin.gameObject.activeSelf);
        Assert.True(look.EnableObject.activeSelf && !look.DisableObject.activeSelf);
        Assert.Equal(10, ControllerSaveLove.GetLove());

        plain.OnPress();
        Assert.Equal(0, PlayerPrefs.GetInt(dress + "On"));
        Assert.True(look.DisableObject.activeSelf && !look.EnableObject.activeSelf);
        Assert.True(F<GameObject>(plain, "frame").activeSelf && !F<GameObject>(wear, "frame").activeSelf);
        wear.OnPress();
        Assert.True(look.EnableObject.activeSelf);
        Assert.True(F<GameObject>(wear, "frame").activeSelf);
    }

    // E6: a temporary good is refused without the gold; bought, its love is stored for the room she is in.
    [Fact]
    public void TempGoodsLoveReachesTheRoom()
    {
        Purchaser shop = Shop();
        PlayerPrefs.SetString("SelectedRoom", "Kitchen");
        TempGoods flowers = Make<TempGoods>("Flowers", ("price", 5), ("addMood", 4));
        shop.Gold = 3;
        flowers.OnPress();
        Assert.True(flowers.gameObject.activeSelf);
        Assert.Equal(0, ControllerSaveLove.GetLove());

        shop.Gold = 30;
        flowers.OnPress();
        Assert.Equal(25, shop.Gold);
        Assert.Equal(4, PlayerPrefs.GetInt("0Kitchen"));
        Assert.False(flowers.gameObject.activeSelf);
        Assert.False(F<GameObject>(flowers, "secondButton").activeSelf);
    }

    // The daily bonus as the rooms scene holds it: tries per streak day, one regular prize of each kind (each
    // banned once won), its balloon, day marks, ticket prices and the three wish bars.
    static void DailyBonus()
    {
        EveryDayBonus bonus = Object.FindObjectOfType<EveryDayBonus>();
        var prizes = new EdbPropetries[11];
        for (int i = 0; i < prizes.Length; i++)
            prizes[i] = new EdbPropetries { EveryDayBonusType = (EveryDayBonusType)i, Count = 2, BanSteps = 1, TitleId = 10, Icon = World.Obj("Icon" + i), PrizePrefab = Engine.Asset("Prize" + i), BasketPosition = World.Obj("Basket").transform };
        GameObject balloon = Engine.Asset("BaloonRegular");
        Engine.Set(balloon.AddComponent<BaloonGacha>(), "thisRigidbody2D", balloon.AddComponent<Rigidbody2D>());
        balloon.AddComponent<Animator>();
        balloon.AddComponent<AudioSource>();
        Engine.Set(bonus, "triesCount", new[] { 1, 11 });
        Engine.Set(bonus, "prizesRegular", prizes);
        Engine.Set(bonus, "prefabBaloonRegular", balloon);
        Engine.Set(bonus, "dayIndicators", new[] { new DayIndicator { Active = World.Obj("Day1"), Passive = World.Obj("Day1Off") }, new DayIndicator { Active = World.Obj("Day2"), Passive = World.Obj("Day2Off") } });
        Engine.Set(bonus, "windowBuySettings", new[] { new WindowBuySettings { Ui = World.Obj("BuyRegular") }, new WindowBuySettings { Ui = World.Obj("BuyVip") }, new WindowBuySettings { Ui = World.Obj("BuyPremium") } });
        foreach (string key in new[] { "food", "cosmetic", "shampoo" })
            Engine.Set(bonus, "wishIndicator" + char.ToUpper(key[0]) + key.Substring(1), Make<WishIndicator>(key, ("key", key)));
    }

    // E7: the day after a visit the streak gives its tries; each regular gacha sends three balloons, one shot wins
    // a prize (a second shot is refused) and AddBonus pays every kind; a visit after a gap restarts the streak
    // with its first day's tries.
    [Fact]
    public void DailyBonusStreakAndEveryPrize()
    {
        Purchaser shop = Shop();
        System.Action rooms = Engine.SceneBuilders["2_Rooms"];
        Engine.SceneBuilders["2_Rooms"] = () => { rooms(); DailyBonus(); };
        Object.FindObjectOfType<EveryDayBonus>().PressRegButton();
        Engine.Open("2_Rooms");
        Engine.Frame();
        EveryDayBonus bonus = Object.FindObjectOfType<EveryDayBonus>();
        GameController game = Game();
        Assert.Equal(11, bonus.CountRegular);
        Assert.Equal(1, PlayerPrefs.GetInt("EDB_Evereday"));
        float mood = game.GirlMood, bar = PlayerPrefs.GetFloat("0food");

        bonus.PressStartGame();
        Assert.True(F<GameObject>(bonus, "windowGame").activeSelf);
        Assert.True(GameObject.Find("Day2") != null && GameObject.Find("Day1") == null);
        for (int round = 0; round < 11; round++)
        {
            bonus.PressRegular();
            BaloonGacha[] balloons = Object.FindObjectsOfType<BaloonGacha>();
            Assert.Equal(3, balloons.Length);
            Engine.Call(balloons[0], "OnMouseDown");
            Engine.Call(balloons[1], "OnMouseDown");
            Assert.Equal(0, bonus.CountTries);
            Engine.Frame(101);
            Assert.Equal("Prize", F<Text>(bonus, "textPrizeTitle").text);
            bonus.PressOk();
            Engine.Frame();
            Assert.False(F<GameObject>(bonus, "windowPrize").activeSelf);
        }
        Assert.Equal(32, shop.Gold);
        Assert.Equal(2, bonus.MoodMiniGameFactor);
        Assert.Equal(mood + 2, game.GirlMood);
        Assert.Equal(2, shop.Discount);
        Assert.Equal(new[] { 2, 2, 2 }, new[] { bonus.CountRegular, PlayerPrefs.GetInt("GachaVip"), PlayerPrefs.GetInt("GachaPremium") });
        Assert.Equal(2, shop.Diamond);
        Assert.Equal(new[] { bar + 2, bar + 2, bar + 2 }, new[] { PlayerPrefs.GetFloat("0food"), PlayerPrefs.GetFloat("0cosmetic"), PlayerPrefs.GetFloat("0shampoo") });
        bonus.PressExit();
        Assert.False(F<GameObject>(bonus, "windowGame").activeSelf);

        Engine.Open("2_Rooms"); // again the same day: the streak's day stays marked
        Engine.Frame();
        Object.FindObjectOfType<EveryDayBonus>().PressStartGame();
        Assert.True(GameObject.Find("Day2") != null && GameObject.Find("Day1") == null);

        PlayerPrefs.SetInt("EDB_LastVisit", PlayerPrefs.GetInt("EDB_LastVisit") - 3 * 86400);
        Engine.Open("2_Rooms");
        Engine.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("EDB_Evereday"));
        Assert.Equal(1, Object.FindObjectOfType<EveryDayBonus>().CountRegular);
    }
}
