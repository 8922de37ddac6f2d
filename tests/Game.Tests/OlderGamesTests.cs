/*
 * Plays six older mini-games in scenes built the way Unity would load them, and asserts each one's
 * win, reward, loss and restart. The games are the maze, paper sorting, piano bubbles, steam
 * wiping, picture puzzle and tennis. Each game has a builder that creates and wires its objects
 * inside Engine.Build, then runs one Engine.Frame. The builder keeps the objects tests need in
 * static fields. Every test calls World.Fresh, builds its scene and only then reads those statics.
 * Play is driven through the games' press methods, Input values and Engine.Call of event methods,
 * and results are checked through screens, texts and PlayerPrefs.
 */
using System.Linq;
using MiniGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// G13-G18: the older mini-games, each played to a win with its reward and to a loss, in a scene as Unity would load it.
public class OlderGamesTests
{
    /// <summary>
    /// Start, game and game-over screens of the most recently built scene. Every Screens call
    /// replaces them, so a test may read them only after its own builder has run.
    /// </summary>
    static GameObject ui1, ui2, ui3;

    /// <summary>
    /// A GameTimer whose "thisText" field holds a label parented under the timer. The maze, steam
    /// and puzzle builders each make one.
    /// </summary>
    static GameTimer Timer() { var t = World.Make<GameTimer>("Timer"); Engine.Set(t, "thisText", World.Label("TimerText", t.transform)); return t; }

    // The three screens every game switches between: start, game, game over.
    static void Screens(MonoBehaviour game, params string[] fields)
    {
        // Only the start screen begins active; the game and game-over screens start hidden.
        ui1 = World.Obj("StartUi"); ui2 = World.Obj("GameUi"); ui3 = World.Obj("GameOverUi");
        ui2.SetActive(false); ui3.SetActive(false);
        GameObject[] uis = { ui1, ui2, ui3 };
        // fields[i] is wired to uis[i], so names must come in the order start, game, game over. A
        // null name leaves that screen unwired: the steam and puzzle games pass null for the game
        // screen.
        for (int i = 0; i < fields.Length; i++) if (fields[i] != null) Engine.Set(game, fields[i], uis[i]);
    }

    // A text under its own panel, as the reward labels sit.
    static Text Reward(string name) { return World.Label(name, World.Obj(name + "Panel").transform); }

    // Coins a work game pays next: the balance the maze or paper game left is kept, not taken for tampered.
    static void AssertBalanceKept(int gold)
    {
        // The expected total is the gold the game left plus exactly 5. It fails if AddCoins does
        // anything to the stored Gold other than add to it.
        PlayerPrefs.SetFloat("Work", 1);
        ControllerSaveLove.AddCoins(5);
        Assert.Equal(gold + 5, PlayerPrefs.GetInt("Gold"));
    }

    // ---------- G13 Curer maze ----------
    static Curer.Character hero;
    /// <summary>
    /// Filled by Maze, so tests can move the character and read the level time.
    /// </summary>
    static GameTimer timer;

    static Curer.GUI Maze()
    {
        // The two levels differ only in their CharacterPosition child. Tests tell which map
        // started from the character's position.
        Curer.GUI gui = null;
        Engine.Build(() =>
        {
            gui = World.Make<Curer.GUI>("Curer");
            hero = World.Make<Curer.Character>("Character");
            timer = Timer();
            Screens(gui, "startUi", "gameUi", "gameOverUi");
            var levels = new[] { World.Obj("Level1"), World.Obj("Level2") };
            // Spawn point of the first map; the second map's is (3, 4, 0) below.
            World.Obj("CharacterPosition", levels[0].transform).transform.position = new Vector3(1, 2, 0);
            World.Obj("CharacterPosition", levels[1].transform).transform.position = new Vector3(3, 4, 0);
            Engine.Set(gui, "character", hero);
            Engine.Set(gui, "gameTimer", timer);
            Engine.Set(gui, "goldIndicator", World.Label("Gold"));
            Engine.Set(gui, "levelText", World.Label("Level"));
            Engine.Set(gui, "addGoldIndicator", World.Obj("AddGold"));
            Engine.Set(gui, "addGoldIndicatorText", World.Label("AddGoldText"));
            Engine.Set(gui, "levels", levels);
        });
        // One frame lets the scene start before the test presses start.
        Engine.Frame();
        return gui;
    }

    [Fact]
    public void MazeFinishPaysGoldAndOpensNextLevel()
    {
        World.Fresh();
        World.Keepers();
        Curer.GUI gui = Maze();
        // Starting the first level puts the character on the first map's spawn point.
        gui.PressStart();
        Assert.Equal(new Vector3(1, 2, 0), hero.transform.position);

        hero.MoveRight();
        Engine.Frame(10);
        Assert.True(hero.transform.position.x > 1.1f);
        // The position taken just after entering a trigger named Wall must not change over ten
        // more frames.
        Engine.Call(hero, "OnTriggerEnter2D", World.Make<BoxCollider2D>("Wall"));
        Vector3 stopped = hero.transform.position;
        Engine.Frame(10);
        Assert.Equal(stopped, hero.transform.position);

        Engine.Call(hero, "OnTriggerEnter2D", World.Make<BoxCollider2D>("Finish"));
        // Finishing the first level pays 12 gold and shows "+12". It also returns to the start
        // screen and sets the level text for the next level.
        Assert.Equal(12, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("+12", GameObject.Find("AddGoldText").GetComponent<Text>().text);
        Assert.True(ui1.activeSelf);
        Assert.Equal("LEVEL: 2", GameObject.Find("Level").GetComponent<Text>().text);
        AssertBalanceKept(12);

        gui.PressStart();
        Assert.Equal(new Vector3(3, 4, 0), hero.transform.position);
        // Starting the second level reads 130 on the timer, so the time is set anew when a level
        // starts.
        Assert.Equal(130f, timer.MyTime);
    }

    [Fact]
    public void MazeTimeOutEndsGameAndStartPlaysAgain()
    {
        World.Fresh();
        Curer.GUI gui = Maze();
        // One second per frame lets the level time run out within the 200 frames waited below.
        Time.FrameLength = 1f;
        gui.PressStart();
        hero.MoveUp();
        Assert.True(Engine.FramesUntil(() => ui3.activeSelf, 200));
        Vector3 stopped = hero.transform.position;
        Engine.Frame(2);
        Assert.Equal(stopped, hero.transform.position);
        // A timed-out maze writes no Gold key at all.
        Assert.False(PlayerPrefs.HasKey("Gold"));

        gui.PressStart();
        Assert.True(ui2.activeSelf && !ui3.activeSelf);
        // Starting again after game over puts the character back on the first map's spawn point.
        Assert.Equal(new Vector3(1, 2, 0), hero.transform.position);
    }

    [Fact]
    public void MazePastTheLastLevelStartsTheMapsAgain()
    {
        World.Fresh();
        Curer.GUI gui = Maze();
        // One Finish collider is reused for all fifteen finishes.
        Collider2D finish = World.Make<BoxCollider2D>("Finish");
        for (int i = 0; i < 15; i++)
        {
            gui.PressStart();
            // Each start must leave time on the clock, so every round is a playable level.
            Assert.True(timer.MyTime > 0);
            Engine.Call(hero, "OnTriggerEnter2D", finish);
        }
        // The level number keeps counting past the two maps. Level 16 then starts on the second
        // map's spawn with the same 130 seconds as level 2.
        Assert.Equal("LEVEL: 16", GameObject.Find("Level").GetComponent<Text>().text);
        gui.PressStart();
        Assert.Equal(new Vector3(3, 4, 0), hero.transform.position);
        Assert.Equal(130f, timer.MyTime);
    }

    // ---------- G14 Paper sorting ----------
    static Container[] folders;

    static PaperGenerator Papers()
    {
        PaperGenerator game = null;
        Engine.Build(() =>
        {
            GameObject prefab = Engine.Asset("Paper");
            // Every paper the generator can spawn has type Second. The tests treat folders[1] as
            // its match and folders[0] as a wrong folder.
            Engine.Set(prefab.AddComponent<Paper>(), "paperType", PaperType.Second);
            prefab.AddComponent<BoxCollider2D>();
            game = World.Make<PaperGenerator>("PaperGenerator");
            Screens(game, "startUi", "gameUi", "gameOverUi");
            folders = new Container[3];
            for (int i = 0; i < 3; i++)
            {
                folders[i] = World.Make<Container>("Folder" + i);
                folders[i].Type = (PaperType)i;
                folders[i].gameObject.AddComponent<Animator>();
                folders[i].gameObject.AddComponent<BoxCollider2D>();
                // Folders sit at x = -400, 0 and 400, all at y = -900. The test later checks that
                // folders[1] has left (0, -900, 0).
                folders[i].transform.position = new Vector3(400 * i - 400, -900, 0);
            }
            var changer = World.Make<FolderPositionChanger>("Folders");
            Engine.Set(changer, "folders", folders.Select(f => f.transform).ToArray());
            Engine.Set(game, "paperPrefs", new[] { prefab });
            Engine.Set(game, "folderPositionChanger", changer);
            // Tests expect a score of 20 after one counted paper.
            Engine.Set(game, "addLoveScore", 20);
            Engine.Set(game, "maxInterval", 1f);
            Engine.Set(game, "scoreText", World.Label("Score"));
            Engine.Set(game, "goldIndicator", World.Label("Gold"));
            Engine.Set(game, "goldIndicatorGameOver", World.Label("GoldOver"));
            Engine.Set(game, "goldIndicatorStart", Reward("GoldStart"));
            Engine.Set(game, "levelIndicator", World.Label("Level"));
        });
        Engine.Frame();
        return game;
    }

    /// <summary>
    /// Returns whichever Paper is found first once one exists.
    /// </summary>
    static Paper NextPaper() { Engine.FramesUntil(() => Object.FindObjectOfType<Paper>() != null); return Object.FindObjectOfType<Paper>(); }

    [Fact]
    public void PapersInTheirFolderPayGoldAndNextLevel()
    {
        World.Fresh();
        World.Keepers();
        PaperGenerator game = Papers();
        game.PressStart();
        Collider2D right = folders[1].GetComponent<Collider2D>();

        // First a paper only touches the matching folder. Then the next paper is pressed, moved
        // onto the folder and released. Together they leave a score of 20 and the folder's Play
        // animation trigger.
        Engine.Call(NextPaper(), "OnTriggerEnter2D", right);
        Engine.Frame();
        Paper dragged = NextPaper();
        Engine.Call(dragged, "OnMouseDown");
        Engine.Call(dragged, "OnTriggerEnter2D", right);
        Engine.Call(dragged, "OnMouseUp");
        Engine.Frame();
        Assert.Equal(20, game.Score);
        Assert.Contains("Play", folders[1].GetComponent<Animator>().Triggers);

        // One more paper touching the matching folder ends the level. The game stops, the start
        // screen shows, the level is 2 and 1 gold is paid. The folders move and no paper is left.
        Engine.Call(NextPaper(), "OnTriggerEnter2D", right);
        Engine.Frame();
        Assert.False(game.IsGameRunning);
        Assert.True(ui1.activeSelf);
        Assert.Equal(2, game.Level);
        Assert.Equal(1, PlayerPrefs.GetInt("Gold"));
        Assert.NotEqual(new Vector3(0, -900, 0), folders[1].transform.position);
        Assert.Null(Object.FindObjectOfType<Paper>());
        AssertBalanceKept(1);
    }

    [Fact]
    public void PaperInWrongFolderEndsGameAndStartPlaysAgain()
    {
        World.Fresh();
        PaperGenerator game = Papers();
        game.PressStart();
        Paper paper = NextPaper();
        Engine.Frame(5);
        // The paper falls: after five frames it is below y = 1200.
        Assert.True(paper.transform.position.y < 1200);

        Engine.Call(paper, "OnTriggerEnter2D", folders[0].GetComponent<Collider2D>());
        Assert.True(ui3.activeSelf);
        Assert.False(game.IsGameRunning);
        // A wrong folder pays nothing; GetInt yields 0 because no gold was written.
        Assert.Equal(0, PlayerPrefs.GetInt("Gold"));

        game.PressStart();
        Assert.True(game.IsGameRunning && ui2.activeSelf);
    }

    // ---------- G15 Piano bubbles ----------
    static PanelCombination panel;
    static GameObject[] lives;
    static AudioSource sound;

    static BubbleGenerator Bubbles()
    {
        BubbleGenerator game = null;
        Engine.Build(() =>
        {
            game = World.Make<BubbleGenerator>("Bottom");
            game.gameObject.AddComponent<AudioSource>();
            // Four bubble prefabs, one per note id 0 to 3. Each is an asset with its own
            // PianoBubble, Rigidbody2D and collider.
            game.Bubbles = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                game.Bubbles[i] = Engine.Asset("Bubble" + i);
                PianoBubble bubble = game.Bubbles[i].AddComponent<PianoBubble>();
                Engine.Set(bubble, "id", i);
                Engine.Set(bubble, "noteParticles", Engine.Asset("Note"));
                Engine.Set(bubble, "loseParticles", Engine.Asset("Lose"));
                game.Bubbles[i].AddComponent<Rigidbody2D>();
                game.Bubbles[i].AddComponent<BoxCollider2D>();
            }
            Screens(game, "startUi", "gameUi", "gameOverUi");
            panel = World.Make<PanelCombination>("Combination");
            Engine.Set(panel, "bubbleGenerator", game);
            Engine.Set(panel, "startPosition", World.Obj("ComboStart").transform);
            // Six keys on the panel. The tests expect the combination to hold level + 2 notes, so
            // it fills all six keys at level 4.
            panel.keys = Enumerable.Range(0, 6).Select(i => World.Obj("Key" + i)).ToList();
            lives = new[] { World.Obj("Life0"), World.Obj("Life1"), World.Obj("Life2") };
            Engine.Set(game, "livesObjs", lives);
            Engine.Set(game, "panelCombination", panel);
            // A separate AudioSource for effects, whose Played list shows the crash clip.
            sound = World.Make<AudioSource>("Sound");
            Engine.Set(game, "thisAudioSource", sound);
            Engine.Set(game, "crashCombination", Resources.Load<AudioClip>("Crash"));
            Engine.Set(game, "scoreText", World.Label("Score"));
            Engine.Set(game, "levelIndicator", World.Label("Level"));
            Engine.Set(game, "loveIndicatorStart", Reward("LoveStart"));
            Engine.Set(game, "loveIndicatorGame", World.Label("Love"));
        });
        Engine.Frame();
        return game;
    }

    // Waits for a falling bubble (not the combination's demo) of that note, or of another note.
    static PianoBubble Falling(int id, bool same = true)
    {
        // Demo bubbles shown by the combination panel are skipped. The name test uses
        // Instantiate's "(Clone)" suffix, and same = false picks any falling note other than id.
        System.Func<PianoBubble> find = () => Object.FindObjectsOfType<PianoBubble>().FirstOrDefault(b => !b.Demo && (b.name == "Bubble" + id + "(Clone)") == same);
        Engine.FramesUntil(() => find() != null);
        return find();
    }

    [Fact]
    public void BubblesInCombinationOrderGiveLoveAndNextLevel()
    {
        World.Fresh();
        World.Keepers();
        BubbleGenerator game = Bubbles();
        int[] combination = panel.Combination.ToArray();
        Assert.Equal(3, combination.Length);
        // Level 1 shows a three-note combination as three demo bubbles.
        Assert.Equal(3, Object.FindObjectsOfType<PianoBubble>().Count(b => b.Demo));
        game.ButtonStartPress();

        // A wrong note first plays the crash clip without ending the round. The right notes are
        // then pressed in order.
        Engine.Call(Falling(combination[0], false), "OnMouseDown");
        Assert.Equal("Crash", sound.Played.Last().name);
        foreach (int id in combination) Engine.Call(Falling(id), "OnMouseDown");

        Assert.Equal(1, ControllerSaveLove.GetLove());
        Assert.Equal("+1", GameObject.Find("LoveStart").GetComponent<Text>().text);
        Assert.Equal(2, game.Level);
        // Finishing level 1 gives 1 love shown as "+1". It moves to level 2, whose combination has
        // 4 notes (2 + 2), and returns to the start screen.
        Assert.Equal(4, panel.Combination.Count);
        Assert.True(ui1.activeSelf);
        Engine.Frame(100);
        // After 100 frames no falling bubble remains once the round is won.
        Assert.DoesNotContain(Object.FindObjectsOfType<PianoBubble>(), b => !b.Demo);
    }

    [Fact]
    public void FourMissedBubblesEndGame()
    {
        World.Fresh();
        BubbleGenerator game = Bubbles();
        game.ButtonStartPress();
        Collider2D missed = Falling(0, false).GetComponent<Collider2D>();
        // The same bubble collider entering the bottom three times costs all three lives, yet the
        // game goes on.
        for (int i = 0; i < 3; i++) Engine.Call(game, "OnTriggerEnter2D", missed);
        Assert.All(lives, life => Assert.False(life.activeSelf));
        Assert.False(game.IsGameFinished);

        // The fourth miss ends the game with no love paid.
        Engine.Call(game, "OnTriggerEnter2D", missed);
        Assert.True(game.IsGameFinished && ui3.activeSelf);
        Engine.Frame(100);
        int left = Object.FindObjectsOfType<PianoBubble>().Length;
        Engine.Frame(100);
        // The bubble count is the same after another 100 frames, so no new bubbles are thrown
        // after game over.
        Assert.Equal(left, Object.FindObjectsOfType<PianoBubble>().Length);
        Assert.Equal(0, ControllerSaveLove.GetLove());
    }

    [Fact]
    public void BubblesLevelsGoOnPastTheNotesThereAre()
    {
        World.Fresh();
        BubbleGenerator game = Bubbles();
        for (int level = 1; level <= 3; level++)
        {
            game.ButtonStartPress();
            foreach (int id in panel.Combination.ToArray()) Engine.Call(Falling(id), "OnMouseDown");
        }
        Assert.Equal(4, game.Level);
        // Three wins lead to level 4 with 4 + 2 = 6 notes, more than the four notes there are.
        Assert.Equal(6, panel.Combination.Count);
        game.ButtonStartPress();
        Engine.Frame(100);
        // Bubbles still fall at level 4, so notes can repeat within a combination.
        Assert.Contains(Object.FindObjectsOfType<PianoBubble>(), b => !b.Demo);
    }

    // ---------- G16 Wipe the steam ----------
    static SwoordHotSmoke sword;
    static GameObject[] girls;

    static HotScoreController Steam()
    {
        HotScoreController game = null;
        Engine.Build(() =>
        {
            game = World.Make<HotScoreController>("HotScore");
            sword = World.Make<SwoordHotSmoke>("Swoord");
            Engine.Set(sword, "targetCamera", World.Make<Camera>("Camera"));
            Engine.Set(sword, "trailRenderer", sword.gameObject.AddComponent<TrailRenderer>());
            Engine.Set(sword, "thisCollider", sword.gameObject.AddComponent<BoxCollider2D>());
            GameObject smoke = Engine.Asset("Smoke");
            smoke.AddComponent<SpriteRenderer>();
            smoke.AddComponent<Rigidbody2D>();
            smoke.AddComponent<HotSmoke>();
            // All three HotGirl entries share one smoke prefab.
            var hotGirl = new HotGirl { SmokePrefabs = new[] { smoke } };
            girls = new[] { World.Obj("Girl0"), World.Obj("Girl1"), World.Obj("Girl2") };
            foreach (GameObject girl in girls) girl.SetActive(false);
            var generator = World.Make<HotSmokeGenerator>("SmokeGenerator");
            Engine.Set(generator, "scoreController", game);
            Engine.Set(generator, "hotGirls", new[] { hotGirl, hotGirl, hotGirl });
            Engine.Set(generator, "girls", girls);
            Screens(game, "startUi", null, "gameOverUi");
            Engine.Set(game, "swoordHotSmoke", sword);
            Engine.Set(game, "gameTimer", Timer());
            Engine.Set(game, "scoreIndicator", World.Label("Score"));
            Engine.Set(game, "addLoveIndicatorGame", World.Label("Love"));
            Engine.Set(game, "addLoveIndicator", Reward("AddLove"));
            Engine.Set(game, "levelIndicator", World.Label("Level"));
            // Four seconds of level time; more than 2 wiped smokes are needed.
            Engine.Set(game, "levelTime", 4);
            Engine.Set(game, "levelScore", 2);
        });
        Engine.Frame();
        return game;
    }

    [Fact]
    public void SteamWipedPastTheLevelScoreGivesLove()
    {
        World.Fresh();
        World.Keepers();
        HotScoreController game = Steam();
        HotSmoke[] smokes = Object.FindObjectsOfType<HotSmoke>();
        // The first frame already lays out 151 smoke objects and shows the first girl.
        Assert.Equal(151, smokes.Length);
        Assert.True(girls[0].activeSelf);
        game.PressStart();
        Input.mousePosition = new Vector3(1080, 1920, 0);
        Engine.Frame();
        // The mouse at (1080, 1920) puts the sword at (2.8125, 5, 0). That is 5 * 1080 / 1920
        // across and 5 up, the same 5/1920 scale on both axes.
        Assert.Equal(new Vector3(5 * 1080f / 1920, 5, 0), sword.transform.position);

        for (int i = 0; i < 3; i++) Engine.Call(smokes[i], "OnTriggerEnter2D", sword.GetComponent<Collider2D>());
        // The score reads wiped/required, here three against the level score of 2.
        Assert.Equal("3/2", GameObject.Find("Score").GetComponent<Text>().text);
        Engine.Frame();
        float wiped = smokes[0].GetComponent<SpriteRenderer>().color.a;
        // A wiped smoke is nearly transparent one frame later.
        Assert.True(wiped < 0.01f);
        // The win is not expected at once; the start screen is waited for up to 300 frames.
        Assert.True(Engine.FramesUntil(() => ui1.activeSelf, 300));
        Assert.Equal(1, ControllerSaveLove.GetLove());
        Assert.Equal("+1", GameObject.Find("AddLove").GetComponent<Text>().text);
        Assert.False(sword.GetComponent<Collider2D>().enabled);
        // After the level ends, the sword's collider is off and the wiped smoke becomes visible
        // again.
        Assert.True(smokes[0].GetComponent<SpriteRenderer>().color.a > wiped);
    }

    [Fact]
    public void SteamLeftAtTimeOutEndsGame()
    {
        World.Fresh();
        HotScoreController game = Steam();
        game.PressStart();
        Assert.True(sword.GetComponent<Collider2D>().enabled);
        // A single wipe stays below the level score of 2. At time-out only the game-over screen
        // shows, the sword stops cutting and no love is paid.
        Engine.Call(Object.FindObjectOfType<HotSmoke>(), "OnTriggerEnter2D", sword.GetComponent<Collider2D>());
        Assert.True(Engine.FramesUntil(() => ui3.activeSelf, 300));
        Assert.False(ui1.activeSelf);
        Assert.False(sword.GetComponent<Collider2D>().enabled);
        Assert.Equal(0, ControllerSaveLove.GetLove());
    }

    // ---------- G17 Picture puzzle ----------
    static PicturePart[] parts;
    static PuzzlePlace[] places;

    static PuzzleScoreController Picture()
    {
        PuzzleScoreController game = null;
        Engine.Build(() =>
        {
            game = World.Make<PuzzleScoreController>("PuzzleScore");
            var picture = World.Make<PictureController>("Picture");
            places = new PuzzlePlace[4];
            parts = new PicturePart[4];
            for (int i = 0; i < 4; i++)
            {
                places[i] = World.Make<PuzzlePlace>("Place" + i);
                places[i].Id = i;
                // Places on a 2 by 2 grid 600 apart: place 3 is at (600, 600, 0). Each part starts
                // on its own place as that place's Pit.
                places[i].transform.position = new Vector3(i % 2 * 600, i / 2 * 600, 0);
                parts[i] = World.Make<PicturePart>("Part" + i);
                parts[i].gameObject.AddComponent<SpriteRenderer>();
                parts[i].Id = i;
                parts[i].MyPlace = places[i].transform;
                parts[i].transform.position = places[i].transform.position;
                places[i].Pit = parts[i].gameObject;
                Engine.Set(parts[i], "puzzleScoreController", game);
            }
            Engine.Set(picture, "PartsInScene", parts.Select(p => p.GetComponent<SpriteRenderer>()).ToArray());
            var sprites = new PictureParts { Parts = Enumerable.Range(0, 4).Select(i => Resources.Load<Sprite>("Picture/" + i)).ToArray() };
            // Two picture sets, both holding the same four sprites "Picture/0" to "Picture/3".
            Engine.Set(picture, "pictureParts", new[] { sprites, sprites });
            Screens(game, "startUi", null, "gameOverUi");
            Engine.Set(game, "gameTimer", Timer());
            Engine.Set(game, "pictureController", picture);
            Engine.Set(game, "addLoveIndicatorGame", World.Label("Love"));
            Engine.Set(game, "addLoveIndicator", Reward("AddLove"));
            Engine.Set(game, "levelIndicator", World.Label("Level"));
            // The two-second limit lets the time-out test finish within 200 frames.
            Engine.Set(game, "levelTime", 2);
        });
        Engine.Frame();
        return game;
    }

    // Drags a part with the mouse onto a place and lets go.
    static void Drag(PicturePart part, Transform place)
    {
        Input.mousePosition = new Vector3(500, 500, 0);
        Engine.Call(part, "OnMouseDown");
        // The mouse moves by the world distance scaled by Screen.height / 2048. A frame passes
        // between press and release so the part can follow the mouse.
        Input.mousePosition += (place.position - part.transform.position) * Screen.height / 2048f;
        Engine.Frame();
        Engine.Call(part, "OnMouseUp");
    }

    [Fact]
    public void PictureOrderedGivesLoveAndNextLevel()
    {
        World.Fresh();
        World.Keepers();
        PuzzleScoreController game = Picture();
        game.PressStart();
        Assert.False(game.Paused);
        // Part 3 shows sprite 3 of the current set.
        Assert.Equal("Picture/3", parts[3].GetComponent<SpriteRenderer>().sprite.name);
        // After start at least one place holds another part, so the parts have been shuffled.
        Assert.Contains(places, p => p.Pit != parts[p.Id].gameObject);

        foreach (PuzzlePlace place in places) Drag(parts[place.Id], place.transform);
        // Dropping each part on its own place fills every Pit correctly and pauses the game.
        Assert.All(places, p => Assert.Equal(parts[p.Id].gameObject, p.Pit));
        Assert.True(game.Paused);
        Assert.True(Engine.FramesUntil(() => ui1.activeSelf, 200));
        Assert.Equal(1, ControllerSaveLove.GetLove());
        // The win gives 1 love and sets the level text to "2" without showing game over.
        Assert.Equal("2", GameObject.Find("Level").GetComponent<Text>().text);
        Assert.False(ui3.activeSelf);
    }

    [Fact]
    public void PicturePastTheLastPictureStartsThemAgain()
    {
        World.Fresh();
        PuzzleScoreController game = Picture();
        for (int level = 1; level <= 2; level++)
        {
            game.PressStart();
            foreach (PuzzlePlace place in places) Drag(parts[place.Id], place.transform);
            Assert.True(Engine.FramesUntil(() => ui1.activeSelf, 200));
        }
        game.PressStart();
        Assert.False(game.Paused);
        // A third start works past the two sets. Both sets hold the same sprites, so the name
        // check only shows a sprite was assigned.
        Assert.Equal("Picture/3", parts[3].GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void PictureTimeOutEndsGameAndStopsDragging()
    {
        World.Fresh();
        PuzzleScoreController game = Picture();
        game.PressStart();
        Assert.True(Engine.FramesUntil(() => ui3.activeSelf, 200));
        Assert.True(game.Paused);
        Vector3 before = parts[0].transform.position;
        // After time-out the game stays paused, a drag leaves the part where it was and no love is
        // paid.
        Drag(parts[0], places[3].transform);
        Assert.Equal(before, parts[0].transform.position);
        Assert.Equal(0, ControllerSaveLove.GetLove());
    }

    // ---------- G18 Tennis ----------
    static TennisBall ball;
    static TennisVorota boyGoal, girlGoal;
    static GameObject winUi, loseUi;

    static void Tennis()
    {
        Engine.Build(() =>
        {
            var boy = World.Make<TennisPlayer>("Boy");
            boy.tag = "Player";
            boy.gameObject.AddComponent<BoxCollider2D>();
            // Each player's movement border; the girl's is above the boy's.
            Engine.Set(boy, "border", new Rect(500, -300, -500, -900));
            var girl = World.Make<TennisPlayerAI>("Girl");
            girl.tag = "Player";
            girl.gameObject.AddComponent<BoxCollider2D>();
            girl.transform.position = new Vector3(0, 600, 0);
            Engine.Set(girl, "border", new Rect(500, 900, -500, 300));
            ball = World.Make<TennisBall>("Ball");
            ball.gameObject.AddComponent<BoxCollider2D>();
            Engine.Set(ball, "thisRigidbody2D", ball.gameObject.AddComponent<Rigidbody2D>());
            Engine.Set(ball, "boyPosition", World.Obj("BoyBallPosition").transform);
            Engine.Set(ball, "shadowTransform", World.Obj("Shadow").transform);
            Engine.Set(ball, "boy", boy.transform);
            Engine.Set(girl, "ball", ball.transform);
            var score = World.Make<TennisScoreController>("Score");
            Engine.Set(score, "boyScoreText", World.Label("BoyScore"));
            Engine.Set(score, "girlScoreText", World.Label("GirlScore"));
            Engine.Set(score, "goalText", World.Label("Goal"));
            winUi = World.Obj("WinUi"); winUi.SetActive(false);
            loseUi = World.Obj("LoseUi"); loseUi.SetActive(false);
            Text love = Reward("AddLove");
            boyGoal = World.Make<TennisVorota>("BoyGoal");
            boyGoal.IsBoy = true;
            girlGoal = World.Make<TennisVorota>("GirlGoal");
            foreach (TennisVorota goal in new[] { boyGoal, girlGoal })
            {
                Engine.Set(goal, "tennisScoreController", score);
                // Each goal gets its own ServePosition object and shares the score controller,
                // Goal label, win and lose screens and love label.
                Engine.Set(goal, "opponentBallPosition", World.Obj("ServePosition").transform);
                // Found by name, so the Goal label must already exist at this point in the build.
                Engine.Set(goal, "goalText", GameObject.Find("Goal"));
                Engine.Set(goal, "loseUI", loseUi);
                Engine.Set(goal, "winUI", winUi);
                Engine.Set(goal, "addLoveIndicator", love);
            }
            World.Make<ExitMiniGame>("Exit");
        });
        Engine.Frame();
    }

    // The player serves with a tap; the ball goes on until it flies into a goal, and the next serve waits.
    static void Serve()
    {
        // A one-frame tap serves, then 20 frames let the ball fly.
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Input.SetMouseButton(0, false);
        Engine.Frame(20);
    }

    static void Point(TennisVorota goal)
    {
        Serve();
        Engine.Call(goal, "OnTriggerEnter2D", ball.GetComponent<Collider2D>());
        // After a goal, 110 frames pass so the next serve can wait.
        Engine.Frame(110);
    }

    [Fact]
    public void TennisSixGoalsWinLove()
    {
        World.Fresh();
        World.Keepers();
        Tennis();
        Point(girlGoal);
        // A ball in the girl's goal scores 1 for the boy and sets the ball back to wait for a
        // serve.
        Assert.Equal("1", GameObject.Find("BoyScore").GetComponent<Text>().text);
        Assert.True(ball.BeforeStart);

        Serve();
        Assert.True(ball.GetComponent<Rigidbody2D>().velocity.y > 0);
        // Hitting the girl's collider turns the ball's upward flight downward.
        Engine.Call(ball, "OnCollisionEnter2D", new Collision2D(GameObject.Find("Girl").GetComponent<Collider2D>()));
        Engine.Frame();
        Assert.True(ball.GetComponent<Rigidbody2D>().velocity.y < 0);

        // Five more goals make six for the boy. He wins, gets 10 love shown as "10" without a
        // plus, and the ball no longer waits for a serve.
        for (int i = 0; i < 5; i++) Point(girlGoal);
        Assert.True(winUi.activeSelf);
        Assert.Equal(10, ControllerSaveLove.GetLove());
        Assert.Equal("10", GameObject.Find("AddLove").GetComponent<Text>().text);
        Assert.False(ball.BeforeStart);
    }

    [Fact]
    public void TennisSixGoalsLostAndExitToRooms()
    {
        World.Fresh();
        World.Keepers();
        Tennis();
        // Six goals against the boy show only the lose screen and pay no love.
        for (int i = 0; i < 6; i++) Point(boyGoal);
        Assert.True(loseUi.activeSelf && !winUi.activeSelf);
        Assert.Equal(0, ControllerSaveLove.GetLove());

        // Escape, through the ExitMiniGame object, loads the "2_Rooms" scene.
        Input.SetKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal("2_Rooms", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
