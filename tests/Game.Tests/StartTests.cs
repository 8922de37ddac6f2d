using System;
using System.Globalization;
using System.Linq;
using Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class StartTests
{
    static int Now => (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
    static int Today => DateTime.Now.Month * 31 + DateTime.Now.Day;

    // Scene "1_Start" as the host opens it, its language screen hidden as the scene holds it.
    static GameController Start()
    {
        Engine.SceneBuilders["1_Start"] = StartScene.Build;
        Engine.Open("1_Start");
        GameObject.Find("LanguageScreen").transform.localScale = Vector3.zero;
        return Object.FindObjectOfType<GameController>();
    }

    static T Child<T>(Component parent, string name) { return parent.transform.Find(name).GetComponent<T>(); }

    // C1: the first start wipes the beta data, picks the language from the culture and shows the language
    // screen, writes FirstStartTime and starts the decay; the next start drops the game flags and restores the rest.
    [Fact]
    public void FirstStartThenRestart()
    {
        World.Fresh();
        PlayerPrefs.SetInt("Gold", 5);
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
        GameController game = Start();
        int food = 0;
        game.OnConsumptionFood += n => food++;
        Time.FrameLength = 60;
        Engine.Frame(31);
        CultureInfo.CurrentCulture = culture;

        Assert.False(PlayerPrefs.HasKey("Gold"));
        Assert.Equal("Rus", game.LangPrefix);
        Assert.Equal(Vector3.one, GameObject.Find("LanguageScreen").transform.localScale);
        Assert.InRange(PlayerPrefs.GetInt("FirstStartTime"), Now - 5, Now);
        Assert.Equal(32, game.GirlMood);
        Assert.True(food > 0);

        int firstStart = PlayerPrefs.GetInt("FirstStartTime");
        game.SetUserName("Anna");
        game.SetLanguage(3);
        game.VolumeMusic = 0.1f;
        foreach (string key in new[] { "MiniGame", "Work", "WorkFromRegime" }) PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.SetString("LastWeather", "Rain");
        PlayerPrefs.SetInt("SunSetHour", 22);
        PlayerPrefs.SetInt("SunRiseHour", 5);
        Engine.Broadcast("OnApplicationQuit");

        Engine.Reset();
        game = Start();
        Engine.Frame();
        Assert.False(PlayerPrefs.HasKey("MiniGame") || PlayerPrefs.HasKey("Work") || PlayerPrefs.HasKey("WorkFromRegime"));
        Assert.Equal(("Anna", "Chi", "Rain", 22, 5), (game.UserName, game.LangPrefix, game.WeatherPath, game.SunSetHour, game.SunRiseHour));
        Assert.Equal(0.1f, game.GetComponent<AudioSource>().volume);
        Assert.Equal(Vector3.zero, GameObject.Find("LanguageScreen").transform.localScale);
        Assert.Equal(firstStart, PlayerPrefs.GetInt("FirstStartTime"));
    }

    // C2: SetLanguage saves the choice and every LocalizedText follows; a destroyed one no longer listens.
    [Fact]
    public void LanguageSwitchesEveryLocalizedText()
    {
        World.Fresh();
        GameController game = Start();
        Text hello = null, gone = null;
        Engine.Build(() =>
        {
            hello = World.Label("Hello");
            hello.gameObject.AddComponent<LocalizedText>();
            gone = World.Label("Gone");
            gone.gameObject.AddComponent<LocalizedText>().ChangeLine(4);
        });
        Engine.Frame();
        Object.Destroy(gone.gameObject);
        Engine.Frame();

        game.SetLanguage(3);
        Assert.Equal(3, PlayerPrefs.GetInt("Language"));
        Assert.Equal("你好", hello.text);
        Assert.Equal("心情", Object.FindObjectOfType<InterfaceLocalization>().GetWords(4));
        game.SetLanguage(1);
        Assert.Equal("Привет", hello.text);
    }

    // C3: an empty name moves on untouched; a name fills the labels and wipes; the girl chosen is the girl the rooms get.
    [Fact]
    public void NameAndGirlGoOnToTheRooms()
    {
        World.Fresh();
        PlayerPrefs.SetInt("SecondBetaTest", 1);
        PlayerPrefs.SetInt("Language", 2);
        GameController game = Start();
        Engine.Frame();
        MenuController menu = Object.FindObjectOfType<MenuController>();
        GameObject select = menu.transform.Find("SelectGirlPanel").gameObject;

        menu.PressNextToSelectGirl();
        Assert.True(select.activeSelf);
        Assert.True(PlayerPrefs.HasKey("Language"));
        menu.PressBackToUserName();
        Assert.False(select.activeSelf);

        Child<Text>(menu, "InputName").text = "Anna";
        menu.PressNextToSelectGirl();
        Assert.Equal(("Anna", "Anna"), (Child<Text>(menu, "UserNameText2").text, game.UserName));
        Assert.Equal("Move", menu.transform.Find("UserNamePanel").GetComponent<Animator>().Triggers.Last());

        Engine.Frame();
        SelectGirlMenu girls = Object.FindObjectOfType<SelectGirlMenu>();
        girls.UpdateGirlInfo(1);
        Assert.Equal("Student, 20 years old", Child<Text>(girls, "MainInfoText").text);
        Assert.Equal("Cheerful and kind", Child<Text>(girls, "CharacterText").text);
        Assert.Equal((false, true), (Child<Image>(girls, "Portrait0").gameObject.activeSelf, Child<Image>(girls, "Portrait1").gameObject.activeSelf));
        Assert.Equal(1, PlayerPrefs.GetInt("GirlName"));

        GameObject info = menu.transform.Find("GirlInfoPanel").gameObject;
        menu.PressToGirlInfo();
        Assert.Equal((true, 0f), (info.activeSelf, Child<SpriteRenderer>(menu, "Girl1").color.a));
        var back = info.AddComponent<ButtonBackToLogScreen>();
        Engine.Set(back, "selectGirl", girls);
        Engine.Set(back, "thisWindow", info);
        back.OnPress();
        Assert.False(info.activeSelf);
        menu.PressNextToHome();
        Assert.True(menu.transform.Find("HomePanel").gameObject.activeSelf);

        menu.GoToRoom();
        Engine.Frame();
        Assert.Equal("2_Rooms", SceneManager.GetActiveScene().name);
        Assert.Equal(("1", "Anna"), (game.GirlName, PlayerPrefs.GetString("UserName")));
        Assert.True(PlayerPrefs.HasKey("1Mood"));
        Assert.Equal(Today, PlayerPrefs.GetInt("1DGR"));

        Engine.Broadcast("OnApplicationQuit");
        Engine.Reset();
        game = Start();
        Engine.Frame();
        Assert.Equal("Anna", game.UserName); // the name stands: the beta wipe is not done again
    }

    // C3, C4: the language chosen stands through the name's wipe, and quitting on the menu before her first start
    // does not lose it: back 2 minutes later, her room starts her.
    [Fact]
    public void QuitOnTheMenuKeepsLanguageAndHerFirstStart()
    {
        World.Fresh();
        PlayerPrefs.SetInt("SecondBetaTest", 1);
        GameController game = Start();
        Engine.Frame();
        game.SetLanguage(1);
        MenuController menu = Object.FindObjectOfType<MenuController>();
        Child<Text>(menu, "InputName").text = "Anna";
        menu.PressNextToSelectGirl();
        menu.PressNextToHome();
        Engine.Broadcast("OnApplicationQuit");

        Engine.Reset();
        PlayerPrefs.SetInt("LastVisit" + game.GirlName, Now - 120);
        game = Start();
        Engine.Frame();
        Assert.Equal(("Rus", Vector3.zero), (game.LangPrefix, GameObject.Find("LanguageScreen").transform.localScale));
        Object.FindObjectOfType<MenuController>().GoToRoom();
        Engine.Frame();
        Assert.Equal((50f, 25f, 30), (game.GirlMood, PlayerPrefs.GetFloat("0food"), PlayerPrefs.GetInt("Gold")));
    }

    // C4: the first load starts her (mood, needs, boosters, 30 gold); a load within 10 minutes counts nothing;
    // after hours away mood and needs fall per hour and the hearts left where she passed become mood.
    [Fact]
    public void TimeAwayCountsOnSceneLoad()
    {
        World.Fresh();
        GameController game = World.Keepers("0");
        Engine.Open("2_Rooms");
        Assert.Equal((50f, 25f, 0), (game.GirlMood, PlayerPrefs.GetFloat("0food"), PlayerPrefs.GetInt("0DQ2CurrentCount")));
        Assert.True(PlayerPrefs.HasKey("RetsoobDlogEmit") && PlayerPrefs.HasKey("RetsoobDoomEmit"));
        Assert.Equal(30, PlayerPrefs.GetInt("Gold"));
        Assert.True(PlayerPrefs.HasKey("LastPlaceId") && PlayerPrefs.HasKey("CurrentPlaceId"));
        Assert.InRange(PlayerPrefs.GetInt("LastVisit0"), Now - 5, Now + 1);

        // a start 2 minutes after the last visit counts nothing and restores her mood
        game.GirlMood = 404;
        Engine.Broadcast("OnApplicationQuit");
        Engine.Reset();
        PlayerPrefs.SetInt("LastVisit0", Now - 120);
        game = World.Keepers("0");
        Engine.Open("2_Rooms");
        Assert.Equal(404f, game.GirlMood);

        // Away since before midnight: she has passed the bedroom, her first room of the day.
        int hours = DateTime.Now.Hour + 2;
        PlayerPrefs.SetInt("LastVisit0", Now - hours * 3600 - 60);
        foreach (string need in new[] { "food", "cosmetic", "shampoo" }) PlayerPrefs.SetFloat("0" + need, 100);
        PlayerPrefs.SetInt("0Badroom", 10);
        Engine.Open("2_Rooms");
        Assert.Equal(414f - 16 * hours, game.GirlMood);
        Assert.Equal(100f - 2 * hours, PlayerPrefs.GetFloat("0shampoo"));
        Assert.False(PlayerPrefs.HasKey("0Badroom"));
        Assert.InRange(PlayerPrefs.GetInt("LastVisit0"), Now - 5, Now + 1);

        // started anew 8 hours later under a mood booster: the mood restored is no gain, so neither doubled nor counted
        PlayerPrefs.SetFloat("0Mood", 404);
        foreach (string need in new[] { "food", "cosmetic", "shampoo" }) PlayerPrefs.SetFloat("0" + need, 100);
        PlayerPrefs.SetInt("RetsoobDoomEmit", Now + 3600);
        PlayerPrefs.DeleteKey("0DQ2CurrentCount");
        Engine.Reset();
        PlayerPrefs.SetInt("LastVisit0", Now - 8 * 3600 - 60);
        game = World.Keepers("0");
        Engine.Open("2_Rooms");
        Assert.Equal((404f - 16 * 8, 0), (game.GirlMood, PlayerPrefs.GetInt("0DQ2CurrentCount")));
    }

    // C5: today's saved walk loads on the rooms' load; the controller and the schedule screen answer from it.
    [Fact]
    public void SavedDayScheduleDrivesRoomsAndScreen()
    {
        World.Fresh();
        float now = DateTime.Now.Hour + DateTime.Now.Minute / 60f + DateTime.Now.Second / 3600f;
        float[] hours = { 0, now / 2, (now + 24) / 2 };
        string[] rooms = { "Badroom", "Kitchen", "Badroom" };
        PlayerPrefs.SetInt("SecondBetaTest", 1);
        PlayerPrefs.SetInt("0DGR", Today);
        for (int i = 0; i < 3; i++) { PlayerPrefs.SetString("0RegimeRoom" + i, rooms[i]); PlayerPrefs.SetFloat("0Hour" + i, hours[i]); }
        Room room = World.Rooms("0");
        Engine.Frame();
        GameController game = Object.FindObjectOfType<GameController>();
        game.SetCurrentRoom();

        Assert.Equal(("Kitchen", "Badroom", 1), (game.FolderName, game.NextRoom(), game.OpenedRoomInRegime));
        Assert.InRange(game.TimeToNextRoom, (hours[2] - now) * 3600 - 2, (hours[2] - now) * 3600 + 1);
        RegimeScroll scroll = room.GetRegimeScroll;
        ButtonRoom[] buttons = scroll.buttons.Select(b => b.GetComponent<ButtonRoom>()).ToArray();
        Assert.Equal(rooms.Select(r => r + "(Clone)"), scroll.buttons.Select(b => b.name));
        Assert.Equal(new[] { hours[1], hours[2], 24f }, buttons.Select(b => b.TimeOut));
        Assert.Equal(hours[2], scroll.FindTimeOut(hours[1]));
        Assert.Equal(1, game.GetCurrentButtonNumber);

        // After the tutorial, the screen opened again shows her in the room she is in.
        PlayerPrefs.SetInt("TutorialCompleted", 1);
        scroll.gameObject.SetActive(false);
        scroll.gameObject.SetActive(true);
        Assert.Equal(new[] { false, true, false }, Chibi(scroll));
        Assert.Equal(1, game.GetCurrentButtonNumber);

        // Shown first after the tutorial, the screen puts her only on the button of her current hour.
        for (int i = 0; i < 3; i++) PlayerPrefs.SetFloat("0Hour" + i, now * (i + 1) / 4);
        Engine.Open("2_Rooms");
        Engine.Frame();
        Assert.Equal(new[] { false, false, true }, Chibi(Object.FindObjectOfType<RegimeScroll>()));
        // past her last hour: the first room tomorrow comes at its hour after midnight
        Assert.InRange(game.TimeToNextRoom, (24 - now + now / 4) * 3600 - 3, (24 - now + now / 4) * 3600 + 1);
    }

    static bool[] Chibi(RegimeScroll scroll)
    {
        return scroll.buttons.Select(b => b.GetComponentsInChildren<Image>(true).First(i => i.name.StartsWith("Chibi0")).gameObject.activeSelf).ToArray();
    }

    // C5: a day saved on another day is built anew from her zones, one room each, and saved for today.
    [Fact]
    public void StaleDayScheduleIsBuiltFromTheZones()
    {
        World.Fresh();
        PlayerPrefs.SetInt("SecondBetaTest", 1);
        PlayerPrefs.SetInt("0DGR", Today - 1);
        PlayerPrefs.SetString("0RegimeRoom5", "Kitchen");
        GameController game = World.Keepers("0");
        Engine.Open("2_Rooms");
        GirlRegime[] day = game.regimes[1].regimes[0].girlsRegimes;
        Assert.Equal(new[] { "Badroom@0", "Kitchen@8.001", "Window@14.001", "Badroom@20.001" }, day.Select(r => r.RoomName + "@" + r.Hour.ToString(CultureInfo.InvariantCulture)));
        Assert.Equal(("Kitchen", 8.001f), (PlayerPrefs.GetString("0RegimeRoom1"), PlayerPrefs.GetFloat("0Hour1")));
        Assert.False(PlayerPrefs.HasKey("0RegimeRoom5"));
        Assert.Equal(Today, PlayerPrefs.GetInt("0DGR"));

        PlayerPrefs.SetString("SelectedRoom", "Room1");
        ControllerSaveLove.SaveLove(5); // love in the room "Room1" leaves her saved day whole
        Engine.Open("2_Rooms");
        Assert.Equal("Kitchen", game.regimes[1].regimes[0].girlsRegimes[1].RoomName);

        // a zone whose only room is the one she was just in: she stays there rather than the draw going on forever
        var bedroom = new[] { new Zona { TimeIn = 0, TimeOut = 12, ZonaRooms = new[] { new ZonaRoom { Name = "Badroom" } } }, new Zona { TimeIn = 12, TimeOut = 24, ZonaRooms = new[] { new ZonaRoom { Name = "Badroom" } } } };
        Engine.Set(game.GetComponent<RegimeConfigurator>(), "girlZones", new[] { new GirlZones { Zones = bedroom } });
        PlayerPrefs.SetInt("0DGR", Today - 1);
        Engine.Open("2_Rooms");
        Assert.Equal(new[] { "Badroom@0", "Badroom@12.001" }, game.regimes[1].regimes[0].girlsRegimes.Select(r => r.RoomName + "@" + r.Hour.ToString(CultureInfo.InvariantCulture)));
    }

    // C5: the scroll starts at its end; an arrow held moves it and hides at its end, showing the other;
    // a hold button moves it while held, and a re-shown arrow no longer moves it.
    [Fact]
    public void ScrollButtonsMoveTheSchedule()
    {
        World.Fresh();
        Scrollbar bar = null;
        ButtonScrollMove left = null, right = null;
        ButtonSetScrollValue hold = null;
        Engine.Build(() =>
        {
            bar = World.Make<Scrollbar>("Scrollbar");
            bar.gameObject.AddComponent<MoveButtonsScrollbar>();
            left = World.Make<ButtonScrollMove>("Left");
            right = World.Make<ButtonScrollMove>("Right");
            foreach (var (arrow, other, speed) in new[] { (left, right, -1f), (right, left, 1f) })
            {
                Engine.Set(arrow, "scrollbar", bar);
                Engine.Set(arrow, "otherButton", other);
                Engine.Set(arrow, "speed", speed);
            }
            hold = World.Make<ButtonSetScrollValue>("Hold");
            Engine.Set(hold, "scrollbar", bar);
            Engine.Set(hold, "speed", 2f);
        });
        Engine.Frame();
        Assert.Equal((1f, false), (bar.value, right.gameObject.activeSelf));

        left.OnPressDown();
        Engine.Frame(10);
        Assert.Equal(0.8f, bar.value, 3);
        Assert.True(right.gameObject.activeSelf);
        Assert.True(Engine.FramesUntil(() => !left.gameObject.activeSelf, 60));
        Assert.Equal(0f, bar.value);

        hold.PressDown();
        Engine.Frame(5);
        hold.PressUp();
        Engine.Frame(5);
        Assert.Equal(0.2f, bar.value, 3);
        Assert.True(left.gameObject.activeSelf);
    }

    // C13: the sliders' saved levels come back at start; moving them saves them and sets the music source.
    [Fact]
    public void VolumeSlidersSaveAndSetMusic()
    {
        World.Fresh();
        GameController game = World.Keepers();
        PlayerPrefs.SetFloat("MusicVolume", 0.5f);
        PlayerPrefs.SetFloat("SoundVolume", 0.4f);
        Volume volume = null;
        Engine.Build(() => volume = World.Wire(World.Make<Volume>("Volume")));
        Engine.Frame();
        AudioSource music = game.GetComponent<AudioSource>();
        Assert.Equal((0.1f, 0.4f), (music.volume, game.SoundVolume));

        Child<Slider>(volume, "MusicSlider").value = 1;
        volume.OnMusicValueChanged();
        Child<Slider>(volume, "SoundSlider").value = 0.7f;
        volume.OnSoundValueChanged();
        Assert.Equal((0.2f, 1f), (music.volume, PlayerPrefs.GetFloat("MusicVolume")));
        Assert.Equal((0.7f, 0.7f), (game.SoundVolume, PlayerPrefs.GetFloat("SoundVolume")));
        Engine.Broadcast("OnApplicationQuit");
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("VolumeMusic"));
    }

    // C14: Reset wipes, clears the cache and quits; ClearReg wipes but for her mood and last visit, clears the
    // kept objects and loads the first scene.
    [Fact]
    public void ResetAndClearWipeThePlayer()
    {
        World.Fresh();
        GameController game = World.Keepers();
        PlayerPrefs.SetInt("Gold", 30);
        int cleared = Caching.Cleared;
        Application.quitCalled = false;
        game.Reset();
        Assert.Equal((false, cleared + 1, true), (PlayerPrefs.HasKey("Gold"), Caching.Cleared, Application.quitCalled));

        PlayerPrefs.SetInt("Gold", 30);
        game.GirlMood = 300;
        Engine.Build(() => World.Obj("PushNotificator"));
        game.ClearReg();
        Engine.Frame();
        Assert.Equal((false, 300f, true), (PlayerPrefs.HasKey("Gold"), PlayerPrefs.GetFloat("0Mood"), PlayerPrefs.HasKey("LastVisit0")));
        Assert.Null(GameObject.Find("PushNotificator"));
        Assert.Null(Object.FindObjectOfType<GameController>());
        Assert.Null(Object.FindObjectOfType<InterfaceLocalization>());
        Assert.Equal("0", SceneManager.GetActiveScene().name);
    }

    // C14: the debug panel shows the state and its buttons add gold and mood, reset keys and reload the weather.
    [Fact]
    public void DebugPanelButtons()
    {
        World.Fresh();
        GameController game = World.Keepers();
        Location location = game.GetComponent<Location>();
        Purchaser purchaser = null;
        WeatherFietdsTemp panel = null;
        Engine.Build(() =>
        {
            purchaser = World.Wire(World.Make<Purchaser>("Purchaser"));
            panel = World.Wire(World.Make<WeatherFietdsTemp>("DebugPanel"));
        });
        Engine.Frame();
        Assert.Equal("33/1000", Child<Text>(panel, "MoodIndicator").text);

        panel.PressGold();
        panel.PressAddMood();
        panel.PressAddMood();
        panel.PressRemoveMood();
        Engine.Frame();
        Assert.Equal((1000, "133/1000"), (purchaser.Gold, Child<Text>(panel, "MoodIndicator").text));

        PlayerPrefs.SetInt("TutorialCompleted", 1);
        panel.PressResetLanguage();
        panel.PressRepeatTutorial();
        Assert.False(PlayerPrefs.HasKey("Language") || PlayerPrefs.HasKey("TutorialCompleted"));
        Assert.True(PlayerPrefs.HasKey("Gold"));
        int cleared = Caching.Cleared;
        panel.PressClearCache();
        panel.PressResetProgress();
        Assert.Equal((cleared + 1, false), (Caching.Cleared, PlayerPrefs.HasKey("Gold")));

        location.CurrentWeather = "unknown"; // the start's weather has come; the reload brings it again
        panel.OnPress();
        Assert.True(Engine.FramesUntil(() => location.CurrentWeather != "unknown", 100));
        Engine.Frame();
        Assert.Equal(location.CurrentWeather, Child<Text>(panel, "WeatherText").text);
    }
}

