/*
 * Tests the Racing mini-game end to end. Open builds a screen controller, a player on three lanes
 * and one short difficulty. The tests then pass collisions with spawned coins and vehicles to the
 * player through Touch. Counters on the UI's levelFinished, gameOver and levelStarted events check
 * the win, loss and restart paths, while the score labels and the saved Gold value show what a
 * finish pays.
 */
using System.Collections.Generic;
using Racing;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RacingTests
{
    /// <summary>
    /// Both spawned prefabs get a Collider here because Touch looks one up on the live instance to
    /// build what it sends the player.
    /// </summary>
    static GameObject Prefab<T>(string name) where T : Component
    {
        GameObject prefab = Engine.Asset(name);
        prefab.AddComponent<Collider>();
        prefab.AddComponent<T>();
        return prefab;
    }

    // The Racing scene: road, three lanes, the player's car, the finish line; levels of 2 s plus a 1 s bonus.
    static RacingUIController Open()
    {
        RacingUIController ui = null;
        Engine.Build(() =>
        {
            var screen = World.Make<RacingScreenController>("Screen");
            screen.vehiclePrefab = Prefab<Vehicle>("Vehicle");
            screen.coinPrefab = Prefab<Coin>("Coin");
            screen.roadElements = new List<CycledRoad> { World.Make<CycledRoad>("Road"), World.Make<CycledRoad>("Skin1") };
            screen.finishLine = World.Obj("Finish").transform;
            screen.swipe = World.Make<Swipe>("Swipe");
            screen.player = World.Make<Player>("Car");
            screen.player.gameObject.AddComponent<Rigidbody>();
            screen.player.swipe = screen.swipe;
            screen.player.playerSpeeds = new List<float> { 0.1f };
            screen.spawnPoints = new List<SpawnPoint>();
            screen.player.lines = new List<Transform>();
            for (int i = 0; i < 3; i++)
            {
                screen.spawnPoints.Add(World.Make<SpawnPoint>("Spawn" + i));
                screen.player.lines.Add(World.Obj("Line" + i).transform);
            }
            // Levels last 2 seconds plus a 1 second bonus, and the 200-frame waits in the tests
            // rely on a level this short.
            screen.difficulties = new List<Racing.Difficulty> { new Racing.Difficulty { levelDuration = 2, bonusDuration = 1, oneSpawnRate = 2, oneCoinRate = 2 } };
            ui = World.Make<RacingUIController>("UI");
            ui.screenController = screen;
            MiniGameUI.Texts(ui);
        });
        Engine.Frame();
        return ui;
    }

    /// <summary>
    /// Waits up to 200 frames for the level to spawn a T, then hands its collider to the player:
    /// OnTriggerEnter takes the collider itself, and any other message gets a Collision wrapping
    /// it.
    /// </summary>
    static void Touch<T>(Player player, string message) where T : Component
    {
        Assert.True(Engine.FramesUntil(() => Object.FindObjectOfType<T>() != null, 200));
        Collider collider = Object.FindObjectOfType<T>().GetComponent<Collider>();
        if (message == "OnTriggerEnter") Engine.Call(player, message, collider);
        else Engine.Call(player, message, new Collision(collider));
    }

    [Fact]
    public void FinishPaysCoinsCrashLosesRestartNextAndExit()
    {
        World.Fresh();
        World.Keepers();
        PlayerPrefs.SetFloat("Work", 1f);
        RacingUIController ui = Open();
        int finished = 0, lost = 0, started = 0;
        ui.levelFinished.AddListener(() => finished++);
        ui.gameOver.AddListener(() => lost++);
        // The listeners are attached after Open, so started counts only the starts that come
        // later: two by the time RestartLevel returns.
        ui.levelStarted.AddListener(() => started++);
        RacingScreenController screen = ui.screenController;

        Touch<Coin>(screen.player, "OnTriggerEnter");
        Engine.Frame();
        Assert.Equal("10", ui.scoreText.text);
        Assert.True(Engine.FramesUntil(() => finished == 1, 200));
        Assert.Equal("10", ui.winScoreText.text);
        Assert.Equal(10, PlayerPrefs.GetInt("Gold"));
        Assert.Null(Object.FindObjectOfType<Vehicle>());

        ui.NextLevel();
        // A vehicle crash in the next level raises gameOver once, and the lose label reads 0.
        Touch<Vehicle>(screen.player, "OnCollisionEnter");
        Assert.Equal(1, lost);
        Assert.Equal("0", ui.loseScoreText.text);

        ui.RestartLevel();
        Assert.Equal(2, started);
        Engine.Frame();
        Assert.Null(Object.FindObjectOfType<Coin>());
        ui.Exit();
        Engine.Frame();
        Assert.Equal("2_Rooms", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AfterACrashCoinsDoNotCountAndTheFinishPaysNothing()
    {
        World.Fresh();
        World.Keepers();
        PlayerPrefs.SetFloat("Work", 1f);
        RacingUIController ui = Open();
        int finished = 0;
        ui.levelFinished.AddListener(() => finished++);
        Player player = ui.screenController.player;

        // The crash comes first, so the coin touched afterwards must not score, and no finish or
        // Gold follows even after 200 more frames.
        Touch<Vehicle>(player, "OnCollisionEnter");
        Touch<Coin>(player, "OnTriggerEnter");
        Engine.Frame(200);
        Assert.Equal(0, ui.screenController.score);
        Assert.Equal(0, finished);
        Assert.Equal(0, PlayerPrefs.GetInt("Gold"));
    }
}
