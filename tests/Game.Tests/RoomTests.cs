using System;
using Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Random = UnityEngine.Random;

// Jobs C6-C12: in her room, through the room scene as World.Rooms loads it.
public class RoomTests
{
    static T Get<T>(object o, string field)
    {
        for (Type t = o.GetType(); ; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (f != null) return (T)f.GetValue(o);
        }
    }

    static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    // What these jobs need of the rooms scene beyond World.Rooms (at each load): the roulette's step buttons, the
    // balloon prefab and the big heart, the wish pop-up (after two phrases).
    // Her day as RegimeConfigurator saved it today, the same at any hour: the kitchen, the bedroom from midnight.
    // The player Tom (past the beta wipe) plays in English, the tutorial done.
    static Room Enter(bool lockBadroom = false, string girl = "0")
    {
        World.Fresh();
        PlayerPrefs.SetInt("SecondBetaTest", 1);
        PlayerPrefs.SetInt("TutorialCompleted", 1);
        PlayerPrefs.SetString("UserName", "Tom");
        PlayerPrefs.SetInt("Language", 2);
        PlayerPrefs.SetInt(girl + "DGR", DateTime.Now.Month * 31 + DateTime.Now.Day);
        PlayerPrefs.SetString(girl + "RegimeRoom0", "Kitchen");
        PlayerPrefs.SetFloat(girl + "Hour0", 0);
        PlayerPrefs.SetString(girl + "RegimeRoom1", "Badroom");
        PlayerPrefs.SetFloat(girl + "Hour1", 24);
        Room room = World.Rooms(girl);
        Engine.Set(Find<WishController>(), "minPrases", 2);
        Engine.Set(Find<WishController>(), "maxPrases", 2);
        GameController game = Find<GameController>();
        if (lockBadroom) game.roomPropetries[1].Price = new[] { 100, 0, 0 };
        Engine.Frame(120); // her hello comes after a second and lasts a second
        return room;
    }

    static Text Words(Room room) { return Get<Text>(room, "girlWords"); }

    static void Chance(float chance)
    {
        foreach (MoodPropetries m in Find<Configurator>().GirlPropetries[0].MoodPropetries) m.Chances = new[] { chance, chance, chance, chance };
    }

    // C6: the scene opens in her room (bundle art, hello line and clip, no visit timer); a press on the locked
    // bedroom's button shows its keyhole and no girl; GoToOtherRoom draws the kitchen again.
    [Fact]
    public void EnterHerRoomThenALockedRoom()
    {
        Room room = Enter(lockBadroom: true);
        Assert.Equal("Kitchen", PlayerPrefs.GetString("SelectedRoom"));
        Assert.Equal("Hi, Tom: line 1", Words(room).text);
        Assert.Equal("0/Actions/Hallo/Eng1", room.GetComponent<AudioSource>().clip.name);
        Assert.Equal("sad1(Clone)", Get<GameObject>(room, "currentAnimObject").name);
        Assert.Equal("Cloudly(Clone)", Get<GameObject>(room, "weatherObject").name);
        Assert.False(Get<GameObject>(Get<Visit>(room, "visit"), "window").activeSelf);
        Assert.False(Get<GameObject>(room, "regime").activeSelf);

        ButtonRoom badroom = room.GetRegimeScroll.buttons[1].GetComponent<ButtonRoom>();
        Assert.True(Get<GameObject>(badroom, "keyhole").activeSelf);
        badroom.OnPress();
        Engine.Frame(2);
        Assert.Equal("Badroom", PlayerPrefs.GetString("SelectedRoom"));
        Assert.True(Get<GameObject>(room, "keyhole").activeSelf);
        Assert.False(Get<GameObject>(room, "heart").activeSelf);
        Assert.False(Get<GameObject>(Get<RoomUI>(room, "roomUi"), "wordsGirlText").activeSelf);
        Assert.Equal("Badroom(Clone)", Get<GameObject>(room, "currentAnimObject").name);

        room.GoToOtherRoom("Kitchen");
        Assert.False(Get<GameObject>(room, "keyhole").activeSelf);
        Assert.Equal("Kitchen(Clone)", Get<GameObject>(room, "currentAnimObject").name);
    }

    // C7: a kiss the roulette grants raises her mood and steps the roulette; she says a line of the room's table with
    // its clip while the action menu hides, and the menu comes back when she is done; her second phrase brings the
    // wish pop-up, which costs 10 mood when ignored.
    [Fact]
    public void KissSaysALineThenTheIgnoredWishCostsMood()
    {
        Room room = Enter();
        GameController game = Find<GameController>();
        GameObject menu = Get<GameObject>(Get<InteractionMenu>(room, "actionsInteractionMenu"), "panel");
        Chance(1);
        float mood = game.GirlMood;
        room.Kiss();
        Assert.True(game.GirlMood > mood);
        Assert.True(Get<GameObject[]>(Find<Roulette>(), "buttons")[1].activeSelf);
        Assert.StartsWith("Kitchen, Tom: line ", Words(room).text);
        Assert.Equal("0/Kitchen/Sounds/Eng" + Words(room).text.Substring(19), room.GetComponent<AudioSource>().clip.name);
        Assert.False(menu.activeSelf);
        Assert.False(Get<Button[]>(room, "actionButtons")[3].interactable);
        Engine.Call(room, "OnApplicationFocus", false); // the app loses focus while she speaks
        Engine.Frame(60);
        Assert.True(menu.activeSelf);
        Assert.True(Get<Button[]>(room, "actionButtons")[3].interactable);

        room.Hand();
        GameObject wish = Get<Button>(Find<WishController>(), "wishButton").gameObject;
        Assert.True(wish.activeSelf);
        mood = game.GirlMood;
        Time.FrameLength = 1;
        Engine.Frame(26);
        Assert.False(wish.activeSelf);
        Assert.Equal(mood - 10, game.GirlMood, 3);
    }

    // C7 for another girl: girl 2 in the kitchen greets and talks from her own tables.
    [Fact]
    public void GirlTwoSaysLinesOfHerTables()
    {
        Room room = Enter(girl: "2");
        Assert.Equal("Hi 2, Tom: line 1", Words(room).text);
        room.Kiss();
        Assert.StartsWith("Kitchen 2, Tom: line ", Words(room).text);
    }

    // C7: a refused tickle bans her touches for the step's ban time and lowers her mood; later she talks on her own.
    [Fact]
    public void RefusedTickleBansAndLowersMood()
    {
        Room room = Enter();
        GameController game = Find<GameController>();
        Chance(0);
        float mood = game.GirlMood;
        room.Tickle();
        Assert.True(game.GirlMood < mood);
        Assert.InRange(PlayerPrefs.GetInt("0Ban") - (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds, 58, 60);
        Words(room).text = string.Empty;
        Time.FrameLength = 1;
        Engine.Frame(31);
        Assert.StartsWith("Kitchen, Tom: line ", Words(room).text);
    }

    // C8: talking, she may ask a question of the room's set: its line and clip, then the answer buttons; an answer
    // gives her reply and moves her mood by its sign; the exit button brings back the action menu.
    [Fact]
    public void SheAsksAndTheAnswerMovesHerMood()
    {
        Room room = Enter();
        GameController game = Find<GameController>();
        Text[] answers = Get<Text[]>(room, "answerButtonsText");
        Random.InitState(3);
        room.Talk();
        Assert.Equal("What do you like, Tom?", Words(room).text);
        Assert.Equal("0/Kitchen/Sounds/Eng5", room.GetComponent<AudioSource>().clip.name);
        Engine.Frame(60);
        Assert.True(Get<GameObject>(room, "questionAndAnswers").activeSelf);
        Assert.Equal(new[] { "1. Flowers", "2. Games" }, new[] { answers[0].text, answers[1].text });
        Assert.False(answers[2].gameObject.activeSelf);

        float mood = game.GirlMood;
        room.PressAnswer(1);
        Assert.Equal("Sweet!", Words(room).text);
        Assert.True(game.GirlMood > mood);
        Assert.True(Get<GameObject>(room, "buttonExitQA").activeSelf);
        room.PressExitQA();
        Assert.False(Get<GameObject>(room, "buttonExitQA").activeSelf);
        Assert.True(Get<GameObject>(Get<InteractionMenu>(room, "actionsInteractionMenu"), "panel").activeSelf);
    }

    // C9: leaving while she is there, she first asks to play (her line, then the LetsPlay window); the next press
    // shows the schedule. Work chosen from the schedule comes back to the schedule with the work window; the main
    // menu is scene 1.
    [Fact]
    public void LeavingSheAsksToPlayThenWorkReturnsToTheSchedule()
    {
        Room room = Enter();
        room.PressBackToRegime();
        Assert.Equal("Let's play?, Tom: line 1", Words(room).text);
        Assert.Equal("0/Actions/LetsPlay/Eng1", room.GetComponent<AudioSource>().clip.name);
        Engine.Frame(60);
        Assert.True(Get<GameObject>(room, "windowLetsPlay").activeSelf);
        room.PressBackToRegime();
        Assert.True(Get<GameObject>(room, "regime").activeSelf);
        Engine.Frame();
        Assert.True(Get<GameObject>(room, "currentAnimObject") == null);

        room.PressWorkFromRegime(true);
        World.Make<ButtonWork>("ButtonWork").OnPress();
        Engine.Frame();
        Assert.Equal("Racing", SceneManager.GetActiveScene().name);
        SceneManager.LoadScene("2_Rooms");
        Engine.Frame(2);
        room = Find<Room>();
        Assert.True(Get<GameObject>(room, "regime").activeSelf);
        Assert.True(Get<GameObject>(room, "windowWork").activeSelf);
        room.PressBackToMainMenu();
        Engine.Frame();
        Assert.Equal("1_Start", SceneManager.GetActiveScene().name);
    }

    // C10: the heart's colour follows her mood, with the change as a pop-up (doubled gains under the mood booster);
    // a press on the heart shows the mood itself.
    [Fact]
    public void HeartFollowsHerMood()
    {
        World.Fresh();
        GameController game = World.Keepers();
        Mood mood = null;
        Animator heart = null, popup = null;
        Engine.Build(() =>
        {
            mood = World.Make<Mood>("Mood");
            Engine.Set(mood, "heartAnimator", heart = World.Make<Animator>("Heart", mood.transform));
            Engine.Set(mood, "addMoodTextAnimator", popup = World.Make<Animator>("AddMood", mood.transform));
            popup.gameObject.AddComponent<Text>();
        });
        Text text = popup.GetComponent<Text>();
        game.GirlMood = 300;
        Assert.Equal(0.3f, (float)heart.Parameters["color_blend"], 3);
        Assert.Equal("+267", text.text);
        Assert.Equal(new[] { "Start" }, popup.Triggers);
        // A mood booster for an hour, as the purchaser saves it.
        PlayerPrefs.SetInt("RetsoobDoomEmit", (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds + 3600);
        game.GirlMood = 400;
        Assert.Equal("+200", text.text);
        game.GirlMood = 450;
        Assert.Equal("-50", text.text);
        mood.PressShowMood();
        Assert.Equal("450", text.text);
    }

    // C11: bought food fills her bar (+10 a unit) and she thanks when the shop closes; the food decay empties it to
    // red, and hungry she asks for food before she lets the player leave.
    [Fact]
    public void FoodBarRisesByBuyingAndFallsByDecay()
    {
        Room room = Enter();
        WishIndicator food = Find<WishIndicator>();
        Image bar = Get<Image>(food, "filled");
        Text added = Get<Text>(food, "addText");
        Assert.Equal(0.25f, bar.fillAmount, 3);
        food.Buy(2);
        Assert.Equal(27f, PlayerPrefs.GetFloat("0food"));
        Assert.Equal(Color.yellow, bar.color);
        Assert.Equal("+20", added.text);
        room.PressExitFromShop();
        Assert.Equal("Thank you, Tom: line 1", Words(room).text);

        PlayerPrefs.SetFloat("0food", 10.5f);
        Time.FrameLength = 1;
        Assert.True(Engine.FramesUntil(() => added.text == "-1", 400));
        Assert.Equal(9.5f, PlayerPrefs.GetFloat("0food"));
        Assert.Equal(Color.red, bar.color);
        room.PressBackToRegime();
        Assert.Equal("I'm hungry, Tom: line 1", Words(room).text);
        Assert.False(Get<GameObject>(room, "regime").activeSelf);
    }

    // C12: love won in her room's mini-game waits there as balloons; back in the room with her there they fly to the
    // heart and turn into mood (love x factor), the love key goes. A touch moves the finger, which pushes a balloon.
    [Fact]
    public void LoveFromAMiniGameBurstsIntoMood()
    {
        Enter();
        GameController game = Find<GameController>();
        var play = World.Make<MiniGameButton>("MiniGameButton");
        Engine.Set(play, "roomAndGames", new[] { new RoomAndGame { Room = "Kitchen", Game = "Duck" } });
        Engine.Frame();
        play.OnPress();
        Engine.Frame();
        Assert.Equal("Duck", SceneManager.GetActiveScene().name);
        ControllerSaveLove.AddLove(5);
        SceneManager.LoadScene("2_Rooms");
        Engine.Frame(2);
        BaloonMood[] balloons = UnityEngine.Object.FindObjectsOfType<BaloonMood>();
        Assert.Equal(5, balloons.Length);

        var finger = World.Make<BoxCollider2D>("Finger");
        finger.tag = "Player";
        finger.gameObject.AddComponent<BaloonTouch>();
        Engine.Set(finger.GetComponent<BaloonTouch>(), "border", new Rect(3, 3, -3, -3));
        Input.mousePosition = new Vector3(Screen.width, Screen.height / 2, 0);
        Input.SetMouseButton(0, true);
        Engine.Frame(2);
        Assert.Equal(new Vector3(3, 0, 0), finger.transform.position);
        Engine.Call(balloons[0], "OnCollisionEnter2D", new Collision2D(finger));
        Assert.True(balloons[0].GetComponent<Rigidbody2D>().velocity.x < 0);

        float mood = game.GirlMood;
        Engine.Frame(300);
        Assert.Equal(mood + 5, game.GirlMood, 3);
        Assert.False(PlayerPrefs.HasKey("0Kitchen"));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<BaloonMood>());
        Assert.Contains("heart_trigger_max", Get<Transform>(Find<BaloonsController>(), "heart").GetComponent<Animator>().Triggers);
    }
}
