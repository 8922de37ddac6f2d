/*
 * Builds the objects of scene "1_Start" in code. Build first makes the GameController object with
 * its components, schedules, rooms and interface localization. It then hands the finished
 * GameController to Menu, which makes the menu panels and girl-selection texts wired to it. Values
 * go into components either directly or through Engine.Set with the field's name. Several values
 * must agree across objects: the room names in Day, the zones and the rooms list match each other,
 * and GirlName indexes per-girl arrays that are each three long.
 */
using Core;
using UnityEngine;
using UnityEngine.UI;

// What scene "1_Start" holds, made as Unity's loader would: the GameController object with its components and
// inspector data, the interface texts, and the start menu.
public static class StartScene
{
    /// <summary>
    /// Scene names in build order, which Program appends to SceneManager.BuildList. This puts
    /// "1_Start" at index 1, after "0". The mini-game names here match the DayQuestGame values.
    /// </summary>
    public static readonly string[] BuildList = { "0", "1_Start", "2_Rooms", "3_Tryst", "Racing", "SolsaTor", "Reversi", "Blackjack", "TicTacToe", "Books", "Rhytm", "Duck", "Puzzle", "Airhockey", "Ninja", "Sushi", "Curer", "Paper", "Bubbles", "Hot", "Picture", "Tennis" };

    /// <summary>
    /// GameObjects must run before Menu, because Menu stores the GameController it returns in the
    /// menu's field.
    /// </summary>
    public static void Build()
    {
        Menu(GameObjects());
    }

    /// <summary>
    /// Every GameObject already carries a Transform, so Make&lt;Transform&gt; returns that one
    /// instead of adding a second; any other type is added. Without a parent the object sits at the
    /// scene root.
    /// </summary>
    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static GameObject Panel(string name, Transform parent, bool active = true)
    {
        GameObject panel = Make<Animator>(name, parent).gameObject;
        panel.SetActive(active);
        return panel;
    }

    // Her day: asleep, in the kitchen, at the window, asleep again.
    public static GirlRegime[] Day()
    {
        // The hours must rise, because RegimeScroll.FindTimeOut takes an entry's end from the next
        // entry's Hour. Each RoomName must equal a RoomName in GameController.roomPropetries, or
        // that entry gets no button. Traced: 0 Badroom gives 00:00 - 08:00, 8 Kitchen gives 08:00
        // - 14:00 and 14 Window gives 14:00 - 20:00. The last entry, 20 Badroom, has no next entry
        // and ends at 24, giving 20:00 - 24:00.
        return new[] { new GirlRegime { Hour = 0, RoomName = "Badroom" }, new GirlRegime { Hour = 8, RoomName = "Kitchen" }, new GirlRegime { Hour = 14, RoomName = "Window" }, new GirlRegime { Hour = 20, RoomName = "Badroom" } };
    }

    static GirlPropetries Girl()
    {
        // One MoodPropetries for each of the five MoodType values, Bad to Super, set at the index
        // of the enum's number.
        var girl = new GirlPropetries { BanTimes = new[] { 60, 60, 60, 60 }, MoodPropetries = new MoodPropetries[5] };
        for (int i = 0; i < 5; i++) girl.MoodPropetries[i] = new MoodPropetries { MoodType = (MoodType)i };
        return girl;
    }

    static Zona Zone(float timeIn, float timeOut, string room)
    {
        return new Zona { TimeIn = timeIn, TimeOut = timeOut, RoomTimeMin = 1, RoomTimeMax = 2, ZonaRooms = new[] { new ZonaRoom { Name = room } } };
    }

    // A room of the schedule, with the prefab of its button.
    public static RoomPropetries Room(string name)
    {
        GameObject button = Engine.Asset("Rooms/" + name);
        ButtonRoom buttonRoom = button.AddComponent<ButtonRoom>();
        button.AddComponent<Image>();
        // RegimeScroll writes each entry's hour range into TimeText on its copy of this prefab.
        buttonRoom.TimeText = button.AddComponent<Text>();
        Engine.Set(buttonRoom, "roomName", name);
        Engine.Set(buttonRoom, "girlsChibi", new[] { Make<Image>("Chibi0", button.transform), Make<Image>("Chibi1", button.transform), Make<Image>("Chibi2", button.transform) });
        Engine.Set(buttonRoom, "sprites", new[] { Resources.Load<Sprite>("Girl0"), Resources.Load<Sprite>("Girl1"), Resources.Load<Sprite>("Girl2") });
        Engine.Set(buttonRoom, "miniGameIcons", new[] { Make<Transform>("Icon0", button.transform).gameObject, Make<Transform>("Icon1", button.transform).gameObject, Make<Transform>("Icon2", button.transform).gameObject });
        // The tryst icon, keyhole and selection light are children of the button and start hidden.
        foreach (string part in new[] { "trystIcon", "keyhole", "selectedLight" })
        {
            GameObject shown = Make<Transform>(part, button.transform).gameObject;
            shown.SetActive(false);
            Engine.Set(buttonRoom, part, shown);
        }
        // BundleName is the lower-cased room name, so "Window" gives "window". All three prices
        // start at zero.
        return new RoomPropetries { RoomName = name, BundleName = name.ToLower(), buttonPrefab = button, Price = new[] { 0, 0, 0 } };
    }

    // The GameController object (Configurator, RegimeConfigurator, music, Location and GPS) and the interface texts.
    public static GameController GameObjects()
    {
        // GameController, Configurator, RegimeConfigurator, LoadBundle, Location and GPS share
        // this one object. Code that reaches one from another with GetComponent, as RegimeScroll
        // does for RegimeConfigurator, finds it here.
        var configurator = Make<Configurator>("GameController");
        configurator.GirlPropetries = new[] { Girl(), Girl(), Girl() };
        configurator.gameObject.AddComponent<AudioSource>();
        // her day is built on a scene load before the controller counts the time away
        var regime = configurator.gameObject.AddComponent<RegimeConfigurator>();
        GameController game = configurator.gameObject.AddComponent<GameController>();
        configurator.gameObject.AddComponent<LoadBundle>();
        // her weather and city from the services (any key does for their stand-in); the game reads the weather in Russian
        // and the temperature in Celsius
        var location = configurator.gameObject.AddComponent<Location>();
        configurator.gameObject.AddComponent<GPS>();
        Engine.Set(location, "googleApiKey", "key");
        Engine.Set(location, "openWeatherMapApiKey", "key");
        Engine.Set(location, "infoLanguage", Location.languages.Russian);
        Engine.Set(location, "temperatureUnits", Location.units.Celsius);
        Engine.Set(location, "getWeather", true);
        // The zone hours match Day's entries, so a room's hour range and its zone agree.
        var zones = new GirlZones { Zones = new[] { Zone(0, 8, "Badroom"), Zone(8, 14, "Kitchen"), Zone(14, 20, "Window"), Zone(20, 24, "Badroom") } };
        // One GirlZones object is shared by all three girls, so changing its zones changes them
        // for every girl.
        Engine.Set(regime, "girlZones", new[] { zones, zones, zones });
        Engine.Set(regime, "gameController", game);
        Engine.Set(game, "configurator", configurator);
        Engine.Set(game, "languageScreen", Make<Transform>("LanguageScreen").gameObject);
        // GirlName is a number in text. RegimeScroll converts it with Convert.ToInt32 to pick the
        // girl's day, and the bundle and question-table names start with it. It has to be "0", "1"
        // or "2" to stay inside the three-long regime arrays.
        game.GirlName = "0";
        // Two regimes, each with three girls: GameController.CurrentRegime picks the regime and
        // the girl's number picks her day. Every Day() call makes a separate array, all with the
        // same schedule.
        game.regimes = new Regimes[2];
        for (int r = 0; r < 2; r++)
        {
            game.regimes[r] = new Regimes { regimes = new GirlsRegime[3] };
            for (int g = 0; g < 3; g++) game.regimes[r].regimes[g] = new GirlsRegime { girlsRegimes = Day() };
        }
        // the window, the tutorial's second room, is bought for coins
        RoomPropetries window = Room("Window");
        // Set after Room has made the prefab, because Room starts every price at zero.
        window.Price = new[] { 750, 750, 750 };
        window.buttonPrefab.GetComponent<ButtonRoom>().productId = "unlock_window";
        // This order doesn't decide the order of the day buttons, since RegimeScroll walks Day's
        // entries and looks each room up here by name.
        game.roomPropetries = new[] { Room("Kitchen"), Room("Badroom"), window };
        // LocalizedText finds this InterfaceLocalization with FindObjectOfType on each refresh, so
        // it has to exist before the menu texts start.
        Engine.Set(Make<InterfaceLocalization>("Localization"), "gameController", game);
        return game;
    }

    // The start menu: name, girl selection with her profile, girl info, home.
    public static MenuController Menu(GameController game)
    {
        var menu = Make<MenuController>("Menu");
        Transform t = menu.transform;
        Engine.Set(menu, "gameController", game);
        // Only the name panel starts active; the selection, info, save and home panels start
        // hidden.
        Engine.Set(menu, "userNamePanel", Panel("UserNamePanel", t));
        GameObject select = Panel("SelectGirlPanel", t, false);
        Engine.Set(menu, "selectGirlPanel", select);
        Engine.Set(menu, "girlInfoPanel", Panel("GirlInfoPanel", t, false));
        Engine.Set(menu, "saveGirlPanel", Panel("SaveGirlPanel", t, false));
        Engine.Set(menu, "homePanel", Panel("HomePanel", t, false));
        Engine.Set(menu, "inputName", Make<Text>("InputName", t));
        Engine.Set(menu, "userNameText", Make<Text>("UserNameText", t));
        Engine.Set(menu, "userNameText2", Make<Text>("UserNameText2", t));
        Engine.Set(menu, "girlSprites", new[] { Make<SpriteRenderer>("Girl0", t), Make<SpriteRenderer>("Girl1", t), Make<SpriteRenderer>("Girl2", t) });

        // SelectGirl is a child of the hidden selection panel, so it stays inactive in the
        // hierarchy until that panel is shown.
        var girls = Make<SelectGirlMenu>("SelectGirl", select.transform);
        girls.girlProretries = new[] { new GirlProretries { GirlName = "Naoko" }, new GirlProretries { GirlName = "Girl1" }, new GirlProretries { GirlName = "Girl2" } };
        Engine.Set(girls, "girlPortraits", new[] { Make<Image>("Portrait0", girls.transform), Make<Image>("Portrait1", girls.transform), Make<Image>("Portrait2", girls.transform) });
        foreach (string field in new[] { "MainInfoText", "HeightIndicator", "WeightIndicator", "BustIndicator", "BodyIndicator", "CharacterText", "HobbyIndicator" })
        {
            Text text = Make<Text>(field, girls.transform);
            text.gameObject.AddComponent<LocalizedText>();
            Engine.Set(girls, field, text);
        }
        return menu;
    }
}
