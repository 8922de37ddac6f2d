/*
 * Plays the Duck mini game through its UI. Bubble builds a prefab holding two good and three bad
 * sprite objects. Open wires a two-level scene whose second LevelSettings keeps its defaults.
 * Catch touches the duck with every live bubble of one kind each frame until a condition holds.
 * The tests cover the heart that follows enough score, the love it pays, losing when the duck
 * rises, restart, next level and Escape back to the rooms.
 */
using System.Collections.Generic;
using System.Linq;
using Duck;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DuckTests
{
    static GameObject Bubble()
    {
        GameObject bubble = Engine.Asset("Bubble");
        bubble.AddComponent<Rigidbody>();
        var controller = bubble.AddComponent<BubbleController>();
        // The holder and sprite objects are parented under the bubble asset, so they are part of
        // the prefab rather than loose scene objects.
        controller.graphicsHolder = World.Obj("Graphics", bubble.transform).transform;
        controller.goodSprites = new List<GameObject> { World.Obj("Good1", bubble.transform), World.Obj("Good2", bubble.transform) };
        controller.badSprites = new List<GameObject> { World.Obj("Bad0", bubble.transform), World.Obj("Bad1", bubble.transform), World.Obj("Bad2", bubble.transform) };
        return bubble;
    }

    // The Duck scene: camera, the duck, the hidden heart, the bubbles (the second level has none), the UI and the exit button.
    static DuckUIController Open()
    {
        DuckUIController ui = null;
        Engine.Build(() =>
        {
            World.Make<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);
            var screen = World.Make<DuckScreenController>("Screen");
            var level = ScriptableObject.CreateInstance<LevelSettings>();
            level.spawnGoodInSecond = 5;
            level.spawnBadInSecond = 5;
            level.duckAscendForceIncrease = 1;
            // Only the first level sets spawn rates and the force increase. The second keeps
            // LevelSettings defaults, and the first test expects no bubbles there after 60 frames.
            screen.levelSettingsList = new List<LevelSettings> { level, ScriptableObject.CreateInstance<LevelSettings>() };
            screen.bubblePrefab = Bubble();
            screen.duck = World.Make<DuckController>("Duck");
            screen.duck.gameObject.AddComponent<Rigidbody>();
            screen.duck.gameObject.AddComponent<Collider>();
            screen.heart = World.Make<HeartController>("Heart");
            // The heart starts hidden; the tests read its activeSelf to learn when enough score
            // was reached.
            screen.heart.gameObject.SetActive(false);
            ui = World.Make<DuckUIController>("UI");
            ui.screenController = screen;
            MiniGameUI.Texts(ui);
            MiniGameUI.Windows(ui);
            // The first test's Escape press is expected to lead to 2_Rooms with this object in the
            // scene.
            World.Make<ExitMiniGame>("Exit");
        });
        Engine.Frame();
        return ui;
    }

    /// <summary>
    /// Builds a fresh Collision on the duck's collider for each call; it is passed to a bubble's or
    /// the heart's OnCollisionEnter as if that object had touched the duck.
    /// </summary>
    static Collision DuckHit(DuckUIController ui) { return new Collision(ui.screenController.duck.GetComponent<Collider>()); }

    // Bubbles of the given kind touch the duck until the condition holds.
    static void Catch(DuckUIController ui, bool good, System.Func<bool> until)
    {
        Engine.FramesUntil(() =>
        {
            // The filter reads as (Reward > 0) == good, because > binds tighter than ==. So good
            // picks rewarding bubbles and bad picks the rest, zero rewards included. Bubbles that
            // spawn later are caught on later frames, for up to 300 frames.
            foreach (BubbleController b in Object.FindObjectsOfType<BubbleController>().Where(b => b.Reward > 0 == good))
                Engine.Call(b, "OnCollisionEnter", DuckHit(ui));
            return until();
        }, 300);
    }

    [Fact]
    public void HeartGivesLoveTopLosesRestartNextAndExit()
    {
        World.Fresh();
        World.Keepers();
        DuckUIController ui = Open();
        // Catching good bubbles until the score reaches 10 is expected to show the heart. Touching
        // it pays 2 love and opens the win window with the same score text.
        Catch(ui, true, () => ui.screenController.score >= 10);
        Assert.True(ui.screenController.heart.gameObject.activeSelf);

        Engine.Call(ui.screenController.heart, "OnCollisionEnter", DuckHit(ui));
        Assert.Equal(2, ControllerSaveLove.GetLove());
        Assert.True(ui.winWindow.activeSelf);
        Assert.Equal(ui.scoreText.text, ui.winScoreText.text);

        ui.NextLevel();
        Assert.Equal("0", ui.scoreText.text);
        // Placing the duck at y = 4 is expected to lose on the next frame; the second test uses
        // the same height.
        ui.screenController.duck.transform.position = new Vector3(0, 4, 0);
        Engine.Frame();
        Assert.True(ui.loseWindow.activeSelf);

        ui.RestartLevel();
        Assert.True(ui.playWindow.activeSelf);
        // RestartLevel puts the duck back at the origin and stays on the level it was on.
        Assert.Equal(Vector3.zero, ui.screenController.duck.transform.position);
        Engine.Frame(60);
        Assert.Empty(Object.FindObjectsOfType<BubbleController>()); // still the second level, with no bubbles
        Input.SetKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal("2_Rooms", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BadBubblesGiveNoScoreButLiftTheDuckAndNoHeartAfterALoss()
    {
        World.Fresh();
        World.Keepers();
        DuckUIController ui = Open();
        // Bad bubbles raise additionalArchimedesForce but add no score and leave the heart hidden.
        Catch(ui, false, () => ui.screenController.duck.additionalArchimedesForce > 0);
        Assert.Equal(0, ui.screenController.score);
        Assert.False(ui.screenController.heart.gameObject.activeSelf);
        Assert.True(ui.screenController.duck.additionalArchimedesForce > 0);

        Catch(ui, true, () => ui.screenController.heart.gameObject.activeSelf);
        ui.screenController.duck.transform.position = new Vector3(0, 4, 0);
        Engine.Frame();
        ui.RestartLevel();
        // A restart after a loss hides the heart again, even though it had been shown.
        Assert.False(ui.screenController.heart.gameObject.activeSelf);

        ui.screenController.duck.transform.position = new Vector3(0, 4, 0);
        Engine.Frame();
        // After the loss the heart is made visible by hand; touching it then pays no love and
        // opens no win window.
        ui.screenController.heart.gameObject.SetActive(true);
        Engine.Call(ui.screenController.heart, "OnCollisionEnter", DuckHit(ui));
        Assert.Equal(0, ControllerSaveLove.GetLove());
        Assert.False(ui.winWindow.activeSelf);
    }
}
