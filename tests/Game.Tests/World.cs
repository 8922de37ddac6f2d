using System;
using Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// What the scenes would hold, set up as Unity's loader would: a fresh player, and the objects kept from the rooms.
public static class World
{
    public static readonly string[] Scenes = { "0", "1_Start", "2_Rooms", "3_Tryst", "Racing", "SolsaTor", "Reversi", "Blackjack", "TicTacToe", "Books", "Rhytm", "Duck", "Puzzle", "Airhockey", "Ninja", "Sushi", "Curer", "Paper", "Bubbles", "Hot", "Picture", "Tennis" };

    // A fresh start of the player: no objects, no saved data, seeded randomness, the service stand-in reachable.
    public static void Fresh()
    {
        Engine.Reset();
        Engine.SceneBuilders.Clear();
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
        Input.Reset();
        SceneManager.BuildList.Clear();
        SceneManager.BuildList.AddRange(Scenes);
        Environment.SetEnvironmentVariable(WWW.RedirectSetting, Services.StandInServer.Start());
    }

    public static T Make<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static GameObject Obj(string name, Transform parent = null) { return Make<Transform>(name, parent).gameObject; }

    public static Text Label(string name, Transform parent = null) { return Make<Text>(name, parent); }

    // The girl's day: asleep, in the kitchen, asleep again.
    public static GirlRegime[] Day()
    {
        return new[] { new GirlRegime { Hour = 0, RoomName = "Badroom" }, new GirlRegime { Hour = 8, RoomName = "Kitchen" }, new GirlRegime { Hour = 20, RoomName = "Badroom" } };
    }

    static GirlPropetries Girl()
    {
        var girl = new GirlPropetries { BanTimes = new[] { 60, 60, 60, 60 }, MoodPropetries = new MoodPropetries[5] };
        for (int i = 0; i < 5; i++) girl.MoodPropetries[i] = new MoodPropetries { MoodType = (MoodType)i };
        return girl;
    }

    static Zona Zone(float timeIn, float timeOut, string room)
    {
        return new Zona { TimeIn = timeIn, TimeOut = timeOut, RoomTimeMin = 1, RoomTimeMax = 2, ZonaRooms = new[] { new ZonaRoom { Name = room } } };
    }

    // The objects the rooms keep across scene loads: GameController (with its Configurator and RegimeConfigurator),
    // the day quests, the love store and the interface texts; one frame runs their Start, which keeps them.
    public static GameController Keepers(string girlName = "0")
    {
        GameController game = null;
        Engine.Build(() =>
        {
            var configurator = Make<Configurator>("GameController");
            configurator.GirlPropetries = new[] { Girl(), Girl(), Girl() };
            configurator.gameObject.AddComponent<AudioSource>();
            game = configurator.gameObject.AddComponent<GameController>();
            var regime = configurator.gameObject.AddComponent<RegimeConfigurator>();
            var zones = new GirlZones { Zones = new[] { Zone(0, 8, "Badroom"), Zone(8, 20, "Kitchen"), Zone(20, 24, "Badroom") } };
            Engine.Set(regime, "girlZones", new[] { zones, zones, zones });
            Engine.Set(regime, "gameController", game);
            Engine.Set(game, "configurator", configurator);
            Engine.Set(game, "languageScreen", Obj("LanguageScreen"));
            game.GirlName = girlName;
            game.regimes = new Regimes[2];
            for (int r = 0; r < 2; r++)
            {
                game.regimes[r] = new Regimes { regimes = new GirlsRegime[3] };
                for (int g = 0; g < 3; g++) game.regimes[r].regimes[g] = new GirlsRegime { girlsRegimes = Day() };
            }
            game.roomPropetries = new[] { Room("Kitchen"), Room("Badroom") };

            var localization = Make<InterfaceLocalization>("Localization");
            Engine.Set(localization, "gameController", game);
            Make<ControllerSaveLove>("ControllerSaveLove");
            DayQuests();
        });
        Engine.Frame();
        return game;
    }

    public static RoomPropetries Room(string name)
    {
        GameObject button = Engine.Asset("Rooms/" + name);
        ButtonRoom buttonRoom = button.AddComponent<ButtonRoom>();
        button.AddComponent<Image>();
        buttonRoom.TimeText = button.AddComponent<Text>();
        Engine.Set(buttonRoom, "roomName", name);
        Engine.Set(buttonRoom, "girlsChibi", new[] { Make<Image>("Chibi0", button.transform), Make<Image>("Chibi1", button.transform), Make<Image>("Chibi2", button.transform) });
        Engine.Set(buttonRoom, "sprites", new[] { Resources.Load<Sprite>("Girl0"), Resources.Load<Sprite>("Girl1"), Resources.Load<Sprite>("Girl2") });
        Engine.Set(buttonRoom, "miniGameIcons", new[] { Obj("Icon0", button.transform), Obj("Icon1", button.transform), Obj("Icon2", button.transform) });
        Engine.Set(buttonRoom, "trystIcon", Obj("TrystIcon", button.transform));
        Engine.Set(buttonRoom, "keyhole", Obj("Keyhole", button.transform));
        Engine.Set(buttonRoom, "selectedLight", Obj("Light", button.transform));
        return new RoomPropetries { RoomName = name, BundleName = name.ToLower(), buttonPrefab = button, Price = new[] { 0, 0, 0 } };
    }

    static DayQuest Quest(string name, Transform parent)
    {
        return new DayQuest
        {
            ThisName = name,
            ImagesTask = new[] { Make<Image>(name + "Task", parent) },
            ImagesGame = new[] { Make<Image>(name + "Game", parent) },
            CountIndicator = Label(name + "Count", parent),
            CurrentCountIndicator = Label(name + "Current", parent),
            Completed = Obj(name + "Completed", parent),
            ButtonReward = Make<Button>(name + "Reward", parent),
        };
    }

    // The day quests: coins in any game, mood, love from the current game, food.
    static DayQuestController DayQuests()
    {
        var quests = Make<DayQuestController>("CanvasDayQuest");
        Transform t = quests.transform;
        Engine.Set(quests, "canvas", quests.gameObject.AddComponent<Canvas>());
        Engine.Set(quests, "window", Obj("DayQuestWindow", t));
        var parameters = new[]
        {
            new DayQuestParams { DayQuestTask = DayQuestTask.Score, DayQuestGame = DayQuestGame.Any, Count = 100, Reward = 10 },
            new DayQuestParams { DayQuestTask = DayQuestTask.Mood, Count = 50, Reward = 10 },
            new DayQuestParams { DayQuestTask = DayQuestTask.Baloons, DayQuestGame = DayQuestGame.Racing, Count = 5, Reward = 10 },
            new DayQuestParams { DayQuestTask = DayQuestTask.Food, Count = 1, Reward = 10 },
        };
        Engine.Set(quests, "dayQuestsParams", parameters);
        Engine.Set(quests, "tutorialQuestsParams", parameters);
        Engine.Set(quests, "dayQuests", new[] { Quest("DQ1", t), Quest("DQ2", t), Quest("DQ3", t), Quest("DQ4", t) });
        Engine.Set(quests, "mainQuest", Quest("DQMain", t));
        Engine.Set(quests, "rewardCupPrefab", Engine.Asset("RewardCup"));
        Engine.Set(quests, "indicatorPositionScore", Obj("ScorePosition", t).transform);
        Engine.Set(quests, "indicatorPositionMood", Obj("MoodPosition", t).transform);
        return quests;
    }
}
