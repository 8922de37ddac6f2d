using System;
using Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// What the scenes would hold, set up as Unity's loader would: a fresh player, and the objects kept from the rooms.
public static class World
{
    // A fresh start of the player: no objects, no saved data, seeded randomness, the service stand-in reachable.
    public static void Fresh()
    {
        Engine.Reset();
        Engine.SceneBuilders.Clear();
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
        Input.Reset();
        SceneManager.BuildList.Clear();
        SceneManager.BuildList.AddRange(StartScene.BuildList);
        Environment.SetEnvironmentVariable(WWW.RedirectSetting, Services.StandInServer.Start());
    }

    public static T Make<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    // Wires a component as a scene would: every empty inspector field gets an object of its type, named after the
    // field; a field of the game's own component types gets the one already in the scene, or a new wired one.
    public static T Wire<T>(T component) where T : Component
    {
        for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
            foreach (var f in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(HideInInspector), false) || (f.GetValue(component) as UnityEngine.Object) != null) continue;
                Type t = f.FieldType;
                string name = char.ToUpper(f.Name[0]) + f.Name.Substring(1);
                if (t == typeof(GameObject)) f.SetValue(component, Ui(name, component.transform));
                else if (t == typeof(Transform)) f.SetValue(component, Obj(name, component.transform).transform);
                else if (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(GameController).Assembly)
                {
                    var found = (Component)typeof(UnityEngine.Object).GetMethod("FindObjectOfType", Type.EmptyTypes).MakeGenericMethod(t).Invoke(null, null);
                    f.SetValue(component, found ?? Wire(Ui(name, null).AddComponent(t)));
                }
                else if (typeof(Component).IsAssignableFrom(t)) f.SetValue(component, Obj(name, component.transform).AddComponent(t));
                else if (typeof(UnityEngine.Object).IsAssignableFrom(t) && !t.IsAbstract)
                    f.SetValue(component, typeof(Resources).GetMethod("Load").MakeGenericMethod(t).Invoke(null, new object[] { name }));
            }
        return component;
    }

    // A scene object as the UI holds them: with its image, text, button, animator and sound.
    public static GameObject Ui(string name, Transform parent)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>(); go.AddComponent<Text>(); go.AddComponent<Button>(); go.AddComponent<Animator>(); go.AddComponent<AudioSource>();
        return go;
    }

    public static GameObject Obj(string name, Transform parent = null) { return Make<Transform>(name, parent).gameObject; }

    public static Text Label(string name, Transform parent = null) { return Make<Text>(name, parent); }

    // The objects the rooms keep across scene loads: those of the start scene's GameController object and texts,
    // the day quests and the love store; their Start keeps them, and the frames until her city is known let the
    // start's Location bring her weather before a test goes on.
    public static GameController Keepers(string girlName = "0")
    {
        GameController game = null;
        Engine.Build(() =>
        {
            game = StartScene.GameObjects();
            game.GirlName = girlName;
            Make<ControllerSaveLove>("ControllerSaveLove");
            DayQuests();
        });
        Engine.FramesUntil(() => game.City != string.Empty, 10);
        return game;
    }

    // Scene "2_Rooms" with the kept objects, loaded as the game loads it (its builder stays for later loads).
    public static Room Rooms(string girlName = "0")
    {
        Keepers(girlName);
        Engine.SceneBuilders["2_Rooms"] = () =>
        {
            var words = Make<GirlWords>("GirlWords");
            Make<WishController>("WishController");
            var room = Make<Room>("Room");
            room.gameObject.AddComponent<AudioSource>();
            Transform t = room.transform;
            Engine.Set(room, "loadCsv", words);
            Engine.Set(room, "backgroundNames", new[] { "sad", "calm", "good", "happy", "super" });
            Engine.Set(room, "girlWords", Label("WordsGirlText"));
            Engine.Set(room, "answerButtonsText", new[] { Label("Answer1", t), Label("Answer2", t), Label("Answer3", t), Label("Answer4", t) });
            Engine.Set(room, "actionButtons", new[] { Make<Button>("Talk", t), Make<Button>("Hand", t), Make<Button>("Tickle", t), Make<Button>("Kiss", t) });
            Engine.Set(room, "actionPhrases", Array.ConvertAll(new[] { "Hallo", "LetsPlay", "Food", "Cosmetic", "Shampoo", "ThanksForResourses" }, a => Make<ActionPhrase>(a, t)));
            Engine.Set(room, "answersContent", Make<RectTransform>("AnswersContent", t));
            foreach (ActionPhrase phrase in room.GetComponentsInChildren<ActionPhrase>()) Engine.Set(phrase, "textAssetName", phrase.name);
            Wire(room);

            Engine.Set(UnityEngine.Object.FindObjectOfType<Roulette>(), "buttons", new[] { Obj("Step0"), Obj("Step1"), Obj("Step2"), Obj("Step3") });
            GameObject balloon = Engine.Asset("Baloon");
            var mood = balloon.AddComponent<BaloonMood>();
            Engine.Set(mood, "thisRigidbody2D", balloon.AddComponent<Rigidbody2D>());
            Engine.Set(mood, "maxSpeed", 10f);
            balloon.AddComponent<Animator>(); balloon.AddComponent<AudioSource>();
            var balloons = UnityEngine.Object.FindObjectOfType<BaloonsController>();
            Engine.Set(balloons, "baloonPrefabs", new[] { balloon });
            Engine.Set(balloons, "heart", Make<Animator>("BigHeart").transform);
            Engine.Set(balloons, "border", new Rect(-2, -2, 2, 2));
            var wish = UnityEngine.Object.FindObjectOfType<WishController>();
            foreach (string button in new[] { "wishButton", "presentButton" })
            {
                var b = Make<Button>(button);
                b.gameObject.SetActive(false);
                Engine.Set(wish, button, b);
            }
        };
        Engine.Open("2_Rooms");
        return UnityEngine.Object.FindObjectOfType<Room>();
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
