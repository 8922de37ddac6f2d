using System;
using System.Linq;
using System.Reflection;
using Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ExtrasTests
{
    static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    // An inspector field as the scene holds it.
    static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    // Scene "2_Rooms" loaded again (its first load has run a frame) with what `add` makes.
    static void Rooms(Action add)
    {
        World.Rooms();
        Engine.Frame();
        Action rooms = Engine.SceneBuilders["2_Rooms"];
        Engine.SceneBuilders["2_Rooms"] = () =>
        {
            rooms();
            add();
        };
        Engine.Open("2_Rooms");
    }

    // The rooms for a player past the tutorial.
    static void RoomsAfterTutorial()
    {
        Rooms(() => PlayerPrefs.SetInt("TutorialCompleted", 0));
        Engine.Frame();
    }

    static float Now() { return DateTime.Now.Hour + DateTime.Now.Minute / 60f + DateTime.Now.Second / 3600f; }

    // The room buttons of the schedule, with their light, keyhole and date icon hidden as the prefab holds them.
    static ButtonRoom[] Buttons()
    {
        ButtonRoom[] buttons = Object.FindObjectsOfType<ButtonRoom>();
        foreach (ButtonRoom b in buttons)
            foreach (string part in new[] { "selectedLight", "keyhole", "trystIcon" }) Field<GameObject>(b, part).SetActive(false);
        return buttons;
    }

    // E8: an empty gacha opens the ticket window; the count is capped by the gold, bought for gold; premium wants diamonds.
    [Fact]
    public void GachaTicketsForGoldAndRefusedWithoutDiamonds()
    {
        World.Fresh();
        World.Rooms();
        var bonus = Find<EveryDayBonus>();
        var purchaser = Find<Purchaser>();
        Engine.Set(bonus, "windowBuySettings", Array.ConvertAll(new[] { 30, 60, 5 }, p => new WindowBuySettings { Price = p, Ui = World.Obj("Gacha" + p) }));
        GameObject window = Field<GameObject>(bonus, "windowBuyTickets");
        window.SetActive(false);
        purchaser.Gold = 100;

        bonus.PressStartGame();
        bonus.PressRegular();
        Assert.True(window.activeSelf);
        bonus.PressAdd(); bonus.PressAdd(); bonus.PressAdd(); // a fourth ticket would cost 120
        Assert.Equal("90", Field<Text>(bonus, "windowBuyPriceIndicator").text);
        bonus.PressRemove();
        bonus.PressBuyGachaOk();
        Assert.Equal(40, purchaser.Gold);
        Assert.Equal(2, bonus.CountRegular);
        Assert.False(window.activeSelf);

        GameObject noMoney = Field<GameObject>(purchaser, "windowNoMoney");
        noMoney.SetActive(false);
        bonus.PressExit();
        bonus.PressPremium();
        bonus.PressAdd();
        bonus.PressBuyGachaOk();
        Assert.True(noMoney.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("GachaPremium"));
        Assert.Equal(40, purchaser.Gold);
    }

    // E9: coins of any game, mood and the love of the game played fill the quests; the cup, the rewards, the main reward once a day.
    [Fact]
    public void DayQuestsCountAndPayTheirRewards()
    {
        World.Fresh();
        RoomsAfterTutorial();
        GameController game = Find<GameController>();
        var quests = Find<DayQuestController>();
        Field<GameObject>(quests, "rewardCupPrefab").AddComponent<MoveToPoint>();
        DayQuest[] dayQuests = Field<DayQuest[]>(quests, "dayQuests");
        DayQuest main = Field<DayQuest>(quests, "mainQuest");
        main.CountIndicator.transform.SetParent(World.Obj("MainCount", quests.transform).transform); // its own panel

        PlayerPrefs.SetString("LastMiniGame", "Reversi");
        ControllerSaveLove.AddLove(5); // love counts only for its game
        Assert.Equal(0, dayQuests[2].CurrentCount);
        ControllerSaveLove.AddCoins(100);
        PlayerPrefs.SetString("LastMiniGame", "Racing");
        ControllerSaveLove.AddLove(5);
        float mood = game.GirlMood;
        game.GirlMood = mood + 50;
        dayQuests[3].Count = 2;
        quests.OnBuyFood(); // one purchase counts one
        Assert.Equal(1, dayQuests[3].CurrentCount);
        quests.OnBuyFood();
        Engine.Open("2_Rooms"); // back from the game: the quests are marked done
        Assert.All(dayQuests, q => Assert.True(q.IsCompleted));
        var purchaser = Find<Purchaser>();
        purchaser.Gold = 0;
        var button = World.Make<ButtonShowDayQuest>("ButtonShowDayQuest");
        button.CupReward = World.Obj("Cup", button.transform);
        quests.SetMainCupReward();
        Assert.True(button.CupReward.activeSelf);

        button.OnPress();
        Assert.True(Field<GameObject>(quests, "window").activeSelf);
        Assert.False(button.CupReward.activeSelf);
        Assert.True(main.ButtonReward.gameObject.activeSelf);
        quests.PressTakeReward(0);
        quests.PressTakeReward(1);
        Engine.Set(quests, "tutorialQuestsParams", new[] { new DayQuestParams { DayQuestTask = DayQuestTask.Food, Reward = 50 } });
        quests.PressTakeReward(3); // food pays from the day's table, not the tutorial's
        quests.PressTakeRewardMain();
        Engine.Frame(30);
        Assert.Equal(100 + 10 + 200, purchaser.Gold);
        Assert.Equal(mood + 100, game.GirlMood);
        Assert.False(dayQuests[0].ButtonReward.gameObject.activeSelf);

        quests.ShowWindow(false);
        quests.ShowWindow(true);
        Assert.False(main.ButtonReward.gameObject.activeSelf);
    }

    // E9 in the tutorial: a quest done on an earlier day starts again from the tutorial's table.
    [Fact]
    public void DayQuestOfAnEarlierDayRestartsInTheTutorial()
    {
        World.Fresh();
        World.Rooms();
        Engine.Frame();
        var quests = Find<DayQuestController>();
        DayQuest mood = Field<DayQuest[]>(quests, "dayQuests")[1];
        mood.CurrentCount = 50;
        PlayerPrefs.SetInt("0DQ2DayCompleted", 1);
        var day = Field<DayQuestParams[]>(quests, "dayQuestsParams");
        Engine.Set(quests, "dayQuestsParams", new[] { new DayQuestParams { DayQuestTask = DayQuestTask.Mood, Count = 80 }, day[0], day[2], day[3] });
        Engine.Open("2_Rooms");
        Assert.Equal((DayQuestTask.Mood, 50, 0), (mood.DayQuestTask, mood.Count, mood.CurrentCount));
    }

    // Scene "2_Rooms" before the tutorial is done, at its saved step: the Tutorial with its lines, its steps and the
    // objects it points at.
    static Tutorial TutorialRooms(int step)
    {
        Rooms(() =>
        {
            PlayerPrefs.SetInt("TutorialStep", step);
            World.Make<GirlWordsTutorial>("GirlWordsTutorial");
            var tutorial = World.Make<Tutorial>("Tutorial");
            tutorial.gameObject.AddComponent<AudioSource>();
            Transform t = tutorial.transform;
            var steps = new TutorialStep[16];
            for (int i = 0; i < steps.Length; i++) steps[i] = new TutorialStep { ArrowPosition = World.Obj("Step" + i, t).transform, AddMood = 1 };
            Engine.Set(tutorial, "tutorialSteps", steps);
            Engine.Set(tutorial, "backgroundNames", new[] { "sad", "calm", "good", "happy", "super" });
            Engine.Set(tutorial, "interactionButtons", Array.ConvertAll(new[] { 0, 1, 2, 3, 4, 5 }, i => World.Make<Button>("Action" + i, World.Obj("Panel" + i, t).transform)));
            var roomButton = World.Make<ButtonRoomTutorial>("Window", t);
            Engine.Set(roomButton, "roomName", "Window");
            Engine.Set(roomButton, "girlsChibi", new[] { World.Make<Image>("Chibi", roomButton.transform) });
            Engine.Set(roomButton, "sprites", new[] { Resources.Load<Sprite>("Girl0") });
            Engine.Set(roomButton, "miniGameIcons", new[] { World.Obj("Icon", roomButton.transform) });
            World.Wire(roomButton).gameObject.AddComponent<Image>();
            roomButton.gameObject.SetActive(false);
            Engine.Set(tutorial, "roomButtons", new[] { roomButton.gameObject });
            World.Wire(tutorial);
        });
        return Find<Tutorial>();
    }

    // E10 from its start: her first line with the player's name; the second waits for the balloons.
    [Fact]
    public void TutorialStartsAndWaitsForTheBalloons()
    {
        World.Fresh();
        Tutorial tutorial = TutorialRooms(1);
        Text words = Field<Text>(tutorial, "girlWords");
        Assert.True(Engine.FramesUntil(() => words.text.Contains("line 1"), 50));
        Assert.False(Field<Button>(tutorial, "dayQuestButton").interactable);
        tutorial.PressNextButton();
        Assert.Contains("line 2", words.text);
        tutorial.PressNextButton();
        Assert.Equal(2, PlayerPrefs.GetInt("TutorialStep"));

        PlayerPrefs.SetInt("TutorialStep", 1); // balloons made before her first line: one press, one step
        PlayerPrefs.SetInt("TutorialHasBaloon", 1);
        tutorial.PressNextButton();
        Assert.Equal(2, PlayerPrefs.GetInt("TutorialStep"));
    }

    // E10 resumed at her eighth line: the day quest, food and its reward, the second room bought and entered, a visit
    // bought, and the last press ends it with a gacha ticket.
    [Fact]
    public void TutorialFromTheDayQuestToItsEnd()
    {
        World.Fresh();
        Tutorial tutorial = TutorialRooms(8);
        Find<ButtonUnlockRoom>().transform.SetParent(World.Obj("WindowUnlock").transform);
        var purchaser = Find<Purchaser>();
        var visit = Find<Visit>();
        var quests = Find<DayQuestController>();
        Field<GameObject>(quests, "rewardCupPrefab").AddComponent<MoveToPoint>();
        Text words = Field<Text>(tutorial, "girlWords");
        Assert.True(Engine.FramesUntil(() => words.text.Contains("line 8"), 50));
        Assert.True(Field<Button>(tutorial, "dayQuestButton").interactable);

        var dayQuestButton = World.Make<ButtonShowDayQuest>("ButtonShowDayQuest");
        dayQuestButton.CupReward = World.Obj("Cup");
        dayQuestButton.OnPress();
        Assert.Contains("line 9", words.text);
        Field<WishIndicator>(tutorial, "foodIndicator").Buy(1);
        Assert.True(Field<DayQuest[]>(quests, "dayQuests")[3].ButtonReward.gameObject.activeSelf); // at once
        quests.PressTakeReward(3);
        quests.ShowWindow(false);
        Assert.Contains("line 10", words.text);
        tutorial.PressBack();
        Assert.Contains("line 11", words.text);

        tutorial.PressRoomSecond();
        GameObject roomButton = Field<GameObject[]>(tutorial, "roomButtons")[0];
        Assert.True(roomButton.activeSelf);
        Assert.True(Engine.FramesUntil(() => Field<GameObject>(tutorial, "keyhole").activeSelf, 50));
        roomButton.GetComponent<ButtonRoomTutorial>().OnPress();
        Assert.Equal("Window", PlayerPrefs.GetString("SelectedRoom"));
        purchaser.Gold = 2000;
        purchaser.SetPrice(100);
        purchaser.BuyUnlockRoom("window");
        Assert.Contains("line 12", words.text);
        Field<GameObject>(visit, "windowBuy").SetActive(false);
        visit.PressTimer();
        visit.PressBuy();
        Assert.Equal(400, purchaser.Gold);
        Assert.Contains("line 14", words.text);

        tutorial.PressNextButton();
        Engine.Frame();
        Assert.True(PlayerPrefs.HasKey("TutorialCompleted"));
        Assert.Equal(1, Find<EveryDayBonus>().CountRegular);
        Assert.True(tutorial == null);
    }

    // E11: in a room of another part of her day the visit costs diamonds and the timer counts down to her; without
    // them the no-money window; bought, she comes.
    [Fact]
    public void VisitForDiamondsBringsHer()
    {
        World.Fresh();
        RoomsAfterTutorial();
        GameController game = Find<GameController>();
        var visit = Find<Visit>();
        var purchaser = Find<Purchaser>();
        var room = Find<Room>();
        int zone = game.GetComponent<RegimeConfigurator>().GetZonaNumber(Now());
        ButtonRoom away = Array.Find(Buttons(), b => b.NumberZona != zone && Field<string>(b, "roomName") != game.FolderName);
        away.OnPress();
        Engine.Frame(3);
        Assert.Matches(@"^\d+:\d\d:\d\d$", Field<Text>(visit, "timerText").text);
        Assert.False(room.IsGirlHere());

        visit.PressTimer();
        Assert.Equal("2", Field<Text>(visit, "priceIndicator").text);
        GameObject noMoney = Field<GameObject>(purchaser, "windowNoMoney");
        noMoney.SetActive(false);
        visit.PressBuy();
        Assert.True(noMoney.activeSelf);
        Assert.False(game.IsVisitHasBought);

        purchaser.Diamond = 2;
        visit.PressBuy();
        Assert.Equal(0, purchaser.Diamond);
        Assert.True(room.IsGirlHere());
        Assert.False(Field<GameObject>(visit, "window").activeSelf);
    }

    // E12 in the rooms: no date before two days of super mood; then a free room is lit, chosen and set, and the date
    // bought now for 20 diamonds opens "3_Tryst", which loads the girl's date scene.
    [Fact]
    public void DateChosenSetAndBought()
    {
        World.Fresh();
        RoomsAfterTutorial();
        GameController game = Find<GameController>();
        var tryst = Find<Tryst>();
        var purchaser = Find<Purchaser>();
        ButtonRoom later = Buttons()[0];
        later.TimeIn = Now() + 0.5f;
        later.TimeOut = later.TimeIn + 2;
        GameObject progress = Field<GameObject>(tryst, "windowProgress");
        progress.SetActive(false);
        tryst.PressTryst();
        Assert.True(progress.activeSelf);

        game.GirlMood = 900;
        Assert.True(PlayerPrefs.HasKey("0SuperMoodTime"));
        PlayerPrefs.SetInt("0SuperMoodTime", PlayerPrefs.GetInt("0SuperMoodTime") - 48 * 3600); // two days later
        tryst.PressTryst();
        Assert.Equal(TrystState.SelectTime, tryst.TrystState);
        tryst.PressReverse();
        Assert.False(Field<GameObject>(later, "selectedLight").activeSelf);
        tryst.PressTryst();
        later.OnPress();
        Assert.True(Field<GameObject>(tryst, "windowSetTryst").activeSelf);
        tryst.PressOkSetTryst();
        Assert.Equal(TrystState.WaitTryst, tryst.TrystState);
        Assert.True(later.IsTryst);
        Assert.True(Field<GameObject>(later, "trystIcon").activeSelf);

        tryst.PressBuyTryst();
        Engine.Frame();
        Assert.Equal("2_Rooms", SceneManager.GetActiveScene().name);
        purchaser.Diamond = 20;
        Engine.SceneBuilders["3_Tryst"] = () => Engine.Set(World.Make<TrystSceneLoader>("TrystSceneLoader"), "trystSceneNames", new[] { "Tryst0", "Tryst1", "Tryst2" });
        tryst.PressBuyTryst();
        Assert.Equal(0, purchaser.Diamond);
        Engine.Frame(3);
        Assert.Equal("Tryst0", SceneManager.GetActiveScene().name);
    }

    // The girl's date scene: her greeting, the question exchange, and the match-3 kit's level (its stand-in).
    static Reply[] DateScene(int level)
    {
        Reply[] replies = null;
        Engine.SceneBuilders["Tryst0"] = () =>
        {
            World.Make<LoadBundle>("LoadBundle");
            World.Make<GameVanilla.Game.UI.GameStarter>("GameStarter");
            World.Make<GameVanilla.Game.Common.PuzzleMatchManager>("PuzzleMatchManager").lastSelectedLevel = level;
            World.Wire(World.Make<TrystProgress>("TrystProgress"));
            World.Wire(World.Make<MatchKitGirlSelector>("MatchKitGirlSelector"));
            replies = new[] { World.Make<Reply>("Hello"), World.Make<Reply>("Question") };
            Engine.Set(replies[1], "phrase", false);
            Engine.Set(replies[1], "qaCount", 1);
            foreach (Reply reply in replies)
            {
                reply.gameObject.AddComponent<AudioSource>();
                Engine.Set(reply, "girlWordsLocalization", World.Make<GirlWords>("GirlWords", reply.transform));
                Engine.Set(reply, "answerButtonsText", Array.ConvertAll(new[] { 1, 2, 3, 4 }, i => World.Label("Answer" + i, reply.transform)));
                World.Wire(reply);
            }
        };
        Engine.Open("Tryst0");
        return replies;
    }

    // E12 on the date: she greets, asks, and a good answer moves the kit a level on; the level shows in the progress
    // bar and in her happy picture.
    [Fact]
    public void DateQuestionMovesTheLevelOn()
    {
        World.Fresh();
        World.Keepers().UserName = "Ann";
        Reply[] replies = DateScene(15);
        Reply question = replies[1];
        Engine.Frame(100);
        Assert.StartsWith("Hello on our date, Ann", Field<Text>(replies[0], "girlWords").text);
        Text[] answers = Field<Text[]>(question, "answerButtonsText");
        Assert.Equal("1. Flowers", answers[0].text);
        Assert.False(answers[2].gameObject.activeSelf);

        question.PressAnswer(0);
        Assert.True(Field<GameObject>(question, "buttonExitQASuccess").activeSelf);
        question.PressExitQA(true);
        question.PressExitQA(false);
        var starter = Find<GameVanilla.Game.UI.GameStarter>();
        Assert.Equal(1, starter.AddedLevels);
        Assert.Equal(1, starter.RepeatedLevels);
        Assert.Equal(14 / 15f, Field<Image>(Find<TrystProgress>(), "progressBar").fillAmount, 3);
        Assert.True(Field<GameObject>(Find<MatchKitGirlSelector>(), "happy").activeSelf);
        Assert.False(Field<GameObject>(Find<MatchKitGirlSelector>(), "normal").activeSelf);
    }

    // E12: an unvoiced question (voice number 0) is shown, and its answers follow.
    [Fact]
    public void DateUnvoicedQuestionShowsItsAnswers()
    {
        World.Fresh();
        string table = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "0TrystQA2.csv");
        System.IO.File.WriteAllText(table, "0;;Do you dance?\n0;0;0\n0;;Yes\n0;;Great!\n0;10;10\n0;;Oh\n0;0;0\n");
        try
        {
            World.Keepers();
            Reply question = DateScene(15)[1];
            Engine.Set(question, "qaCount", 2);
            UnityEngine.Random.InitState(3); // she asks the second question
            Engine.Frame(100);
            Assert.Equal("Do you dance?", Field<Text>(question, "girlWords").text);
            Assert.Equal("1. Yes", Field<Text[]>(question, "answerButtonsText")[0].text);
        }
        finally { System.IO.File.Delete(table); }
    }

    // E13: the work window rates its three games 1, 1.5 and 2 by the day; the game's coins count times that rate, and
    // back in the rooms the window is open again. A rate above 2 earns nothing.
    [Fact]
    public void WorkPaysCoinsTimesItsRate()
    {
        World.Fresh();
        Rooms(() =>
        {
            PlayerPrefs.SetInt("TutorialCompleted", 0);
            GameObject scene = Field<GameObject>(Find<Room>(), "windowWork");
            var work = scene.AddComponent<WindowWork>();
            Engine.Set(work, "buttonsWors", Array.ConvertAll(new[] { "Racing", "Reversi", "Duck" }, g => World.Make<ButtonWork>(g, scene.transform)));
            foreach (ButtonWork b in scene.GetComponentsInChildren<ButtonWork>()) Engine.Set(b, "scene", b.name);
            Engine.Set(work, "xTransforms", Array.ConvertAll(new[] { 0, 1, 2 }, i => World.Obj("X" + i, scene.transform).transform));
            scene.SetActive(false);
        });
        Engine.Frame();
        int gold = Find<Purchaser>().Gold;
        GameObject window = Field<GameObject>(Find<Room>(), "windowWork");
        Find<GameController>().LoadRoom("Kitchen"); // work is chosen in a room (hers may be locked)
        Find<Room>().PressWorkFromRegime(false);
        var open = World.Make<ButtonSetActive>("ButtonWork");
        Engine.Set(open, "target", window);
        Engine.Set(open, "state", true);
        open.OnPress();
        Engine.Frame();
        ButtonWork[] buttons = window.GetComponentsInChildren<ButtonWork>();
        Assert.Equal(new[] { 1f, 1.5f, 2f }, buttons.Select(b => b.Factor).OrderBy(f => f));

        buttons.First(b => b.Factor == 2f).OnPress();
        Engine.Frame();
        Assert.Equal(PlayerPrefs.GetString("LastMiniGame"), SceneManager.GetActiveScene().name);
        ControllerSaveLove.AddCoins(50);
        Assert.Equal(50, Field<DayQuest[]>(Find<DayQuestController>(), "dayQuests")[0].CurrentCount);
        SceneManager.LoadScene("2_Rooms");
        Engine.Frame(2);
        Assert.Equal(gold + 100, Find<Purchaser>().Gold);
        Assert.True(Field<GameObject>(Find<Room>(), "windowWork").activeSelf);

        PlayerPrefs.SetFloat("Work", 3);
        ControllerSaveLove.AddCoins(50);
        Assert.Equal(gold + 100, Find<Purchaser>().Gold);
    }

    // E14: the mini-game door leads to Duck until the tutorial is done, then to the game of her room (or of another
    // room) for this girl.
    [Fact]
    public void MiniGameDoorLeadsToTheRoomsGame()
    {
        World.Fresh();
        GameController game = World.Keepers();
        MiniGameButton door = null;
        Engine.Build(() =>
        {
            door = World.Make<MiniGameButton>("MiniGameButton");
            Engine.Set(door, "roomAndGames", new[] { new RoomAndGame { Room = "Kitchen", Game = "Sushi" }, new RoomAndGame { Room = "Badroom", Game = "Reversi", GirlName = "1" }, new RoomAndGame { Room = "Badroom", Game = "Racing" },
                new RoomAndGame { Room = "Window", Game = "Racing" } });
        });
        Engine.Frame();
        door.OnPress();
        Assert.Equal("Duck", PlayerPrefs.GetString("LastMiniGame"));
        Assert.Equal("true", PlayerPrefs.GetString("MiniGame"));

        PlayerPrefs.SetInt("TutorialCompleted", 0);
        door.OnPress();
        Assert.Equal(game.FolderName == "Kitchen" ? "Sushi" : "Racing", PlayerPrefs.GetString("LastMiniGame"));
        door.PressFromOtherRoom("Badroom");
        Engine.Frame();
        Assert.Equal("Racing", SceneManager.GetActiveScene().name);
    }

    // E14 in a mini-game: help and a frozen game on its first run, pause (not over a result), restart, and Escape back
    // to the rooms; the loading screen hides itself; the panel and link buttons.
    [Fact]
    public void MiniGameHelpPauseRestartAndExit()
    {
        World.Fresh();
        World.Keepers();
        Engine.SceneBuilders["Racing"] = () =>
        {
            var pause = World.Wire(World.Make<Pause>("Pause"));
            Engine.Set(pause, "paused", true);
            foreach (string w in new[] { "windowPause", "windowHelp", "windowWin", "windowLose" }) Field<GameObject>(pause, w).SetActive(false);
            World.Make<ExitMiniGame>("ExitMiniGame");
        };
        Engine.Open("Racing");
        Engine.Frame();
        var pause = Find<Pause>();
        Assert.True(Field<GameObject>(pause, "windowHelp").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        pause.PressCloseHelp();
        Assert.Equal(1f, Time.timeScale);
        pause.Press();
        Assert.True(Field<GameObject>(pause, "windowPause").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        pause.Press();
        Field<GameObject>(pause, "windowWin").SetActive(true);
        pause.Press();
        Assert.False(Field<GameObject>(pause, "windowPause").activeSelf);

        pause.PressRestart();
        Engine.Frame(2);
        Assert.False(Field<GameObject>(Find<Pause>(), "windowHelp").activeSelf);
        Input.SetKey(KeyCode.Escape);
        Engine.Frame(2);
        Assert.Equal("2_Rooms", SceneManager.GetActiveScene().name);

        LoadingPurchaseScreen loading = null;
        MovePanel move = null;
        Engine.Build(() =>
        {
            loading = World.Make<LoadingPurchaseScreen>("LoadingScreen");
            Engine.Set(loading, "timeLive", 1f);
            move = World.Wire(World.Make<MovePanel>("MovePanel"));
        });
        GameObject next = Field<GameObject>(move, "nextPanel");
        next.SetActive(false);
        move.OnPress();
        Assert.True(next.activeSelf);
        Assert.Contains("Move", Field<Animator>(move, "panelAnimator").Triggers);
        Engine.Frame(60);
        Assert.False(loading.gameObject.activeSelf);
        World.Make<ButtonOpenURL>("ButtonOpenURL").Press();
        Assert.Equal("http://unity3d.com/", Application.openedURL);
    }
}
