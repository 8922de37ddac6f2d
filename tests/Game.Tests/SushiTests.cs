using System.Linq;
using Sushi;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SushiTests
{
    // The Sushi scene: camera, six placeholders, the dish prefab (collider, sushi sprite, cover), two difficulties, the UI.
    static UIController Scene()
    {
        World.Fresh();
        World.Keepers();
        PlayerPrefs.SetFloat("Work", 1.5f);
        UIController ui = null;
        Engine.Build(() =>
        {
            World.Make<Camera>("Camera").transform.position = new Vector3(0, 0, -10);
            GameObject prefab = Engine.Asset("Dish");
            prefab.AddComponent<Collider>();
            var dish = prefab.AddComponent<Dish>();
            dish.skinRenderer = World.Make<SpriteRenderer>("Sushi", prefab.transform);
            dish.skins = new[] { Resources.Load<Sprite>("Sushi0"), Resources.Load<Sprite>("Sushi1"), Resources.Load<Sprite>("Sushi2") };
            dish.cover = World.Obj("Cover", prefab.transform);
            var screen = World.Make<SushiScreenController>("Screen");
            screen.dishPrefab = prefab;
            screen.placeholders = Enumerable.Range(0, 6).Select(i => World.Obj("Place" + i).transform).ToList();
            for (int i = 0; i < 6; i++) screen.placeholders[i].position = new Vector3(i % 2 * 3 - 1.5f, i / 2 * 3 - 3, 0);
            screen.difficulties = new() { new Difficulty { dishes = 2, showTimeout = 3, availablePenalties = 1, reward = 10 }, new Difficulty { dishes = 3 } };
            ui = World.Wire(World.Make<UIController>("UI"));
            ui.winWindow.SetActive(false);
            ui.loseWindow.SetActive(false);
        });
        Engine.Frame();
        return ui;
    }

    static Dish[] Dishes() { return Object.FindObjectsOfType<Dish>(); }

    // A tap on the dish: the point of the screen the orthographic camera shows it at.
    static void Tap(Dish dish)
    {
        Vector3 p = dish.transform.position;
        Input.mousePosition = new Vector3((p.x / (5f * Screen.width / Screen.height) + 1) / 2 * Screen.width, (p.y / 5f + 1) / 2 * Screen.height);
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Input.SetMouseButton(0, false);
        Engine.Frame();
    }

    // G12: the dishes show, close, and opening every pair wins coins times the work factor; next level; exit.
    [Fact]
    public void OpeningAllPairsWinsCoinsThenNextLevelAndExit()
    {
        UIController ui = Scene();
        Assert.Equal(4, Dishes().Length);
        Assert.All(Dishes(), d => Assert.True(d.IsOpened && !d.cover.activeSelf));
        Assert.Equal("3", ui.timerText.text);
        Engine.Frame(151);
        Assert.All(Dishes(), d => Assert.True(!d.IsOpened && d.cover.activeSelf));

        foreach (Dish d in Dishes().OrderBy(d => d.SkinIndex)) Tap(d);
        Assert.True(ui.winWindow.activeSelf);
        Assert.Equal(15, PlayerPrefs.GetInt("Gold"));
        Tap(Dishes()[0]);
        Tap(Dishes()[0]);
        Assert.Equal(15, PlayerPrefs.GetInt("Gold"));

        ui.NextLevel();
        Engine.Frame();
        Assert.Equal(6, Dishes().Length);
        Assert.Equal(3, Dishes().Select(d => d.SkinIndex).Distinct().Count());

        ui.Exit();
        Engine.Frame();
        Assert.Equal("1_Start", SceneManager.GetActiveScene().name);
    }

    // Taps during the show do nothing; a wrong pair costs a penalty and both close after a second; the mistake past
    // the allowance loses and ends the round; a restart deals a new board with the allowance back; a right pair stays open.
    [Fact]
    public void WrongPairsCostPenaltiesUntilLoss()
    {
        UIController ui = Scene();
        Dish[] bySkin = Dishes().OrderBy(d => d.SkinIndex).ToArray();
        Tap(bySkin[0]);
        Engine.Frame(150);
        Assert.False(bySkin[0].IsOpened);

        Tap(bySkin[0]);
        Tap(bySkin[0]); // the same dish again is no pair
        Tap(bySkin[2]);
        Assert.Equal("0", ui.availablePenaltiesText.text);
        Assert.True(bySkin[0].IsOpened && bySkin[2].IsOpened);
        Engine.Frame(50);
        Assert.False(bySkin[0].IsOpened || bySkin[2].IsOpened);

        Tap(bySkin[0]);
        Tap(bySkin[2]);
        Assert.True(ui.loseWindow.activeSelf);
        Assert.Equal("", ui.availablePenaltiesText.text);
        Engine.Frame(50);
        foreach (Dish d in bySkin) Tap(d); // the lost board pays nothing
        Assert.False(ui.winWindow.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Gold"));

        ui.RestartLevel();
        Engine.Frame();
        Assert.Equal("1", ui.availablePenaltiesText.text);
        Assert.All(Dishes(), d => Assert.True(d.IsOpened));
        Engine.Frame(150);
        bySkin = Dishes().OrderBy(d => d.SkinIndex).ToArray();
        Tap(bySkin[2]);
        Tap(bySkin[3]);
        Tap(bySkin[0]);
        Tap(bySkin[3]); // an open dish is no pick
        Engine.Frame(50);
        Assert.True(bySkin[2].IsOpened && bySkin[3].IsOpened);
        Assert.Equal("1", ui.availablePenaltiesText.text);
    }
}
