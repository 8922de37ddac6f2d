using System.Linq;
using Ninja;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class NinjaTests
{
    // A thrown object's prefab: on the sword's layer 8, with its collider and its skins.
    static Transform Prefab<T>(string name, int skins) where T : ThrownObject
    {
        GameObject prefab = Engine.Asset(name);
        prefab.layer = 8;
        prefab.AddComponent<Collider>();
        prefab.AddComponent<T>().skins = Enumerable.Range(0, skins).Select(i => World.Obj(name + i, prefab.transform)).ToList();
        return prefab.transform;
    }

    // The Ninja scene: camera, the sword, a spawn zone below the screen, the thrower with two levels, the UI.
    static NinjaUIController Scene()
    {
        World.Fresh();
        World.Keepers();
        NinjaUIController ui = null;
        Engine.Build(() =>
        {
            World.Make<Camera>("Camera").transform.position = new Vector3(0, 0, -10);
            World.Make<SwordController>("Sword");
            var zone = World.Make<MeshRenderer>("SpawnZone");
            zone.transform.position = new Vector3(0, -6, 0);
            zone.transform.localScale = new Vector3(8, 1, 1);
            var screen = World.Make<NinjaScreenController>("Screen");
            screen.fruitPrefab = Prefab<FruitController>("Fruit", 2);
            screen.bombPrefab = Prefab<BombController>("Bomb", 3);
            screen.spawnZones = new() { zone };
            screen.spawnSettings = new() { new NinjaScreenController.SpawnSettings { preset = new() { 1, 1 } }, new NinjaScreenController.SpawnSettings { preset = new() { 0, 2 } } };
            screen.spawnCooldown = 0.5f;
            screen.spawnBombCooldown = 3;
            screen.gravity = new Vector3(0, -10, 0);
            screen.winScores = new() { 2, 4 };
            screen.rewards = new() { 5, 7 };
            ui = World.Wire(World.Make<NinjaUIController>("UI"));
            ui.winWindow.SetActive(false);
            ui.loseWindow.SetActive(false);
        });
        return ui;
    }

    // Waits for the next thrown T and cuts it with the swinging sword, as the trigger would.
    static T Cut<T>() where T : ThrownObject
    {
        T thrown = null;
        Assert.True(Engine.FramesUntil(() => (thrown = Object.FindObjectsOfType<T>().FirstOrDefault()) != null, 500));
        Engine.Call(Object.FindObjectOfType<SwordController>(), "OnTriggerEnter", thrown.GetComponent<Collider>());
        Engine.Frame();
        return thrown;
    }

    // G11: swinging the sword through three fruits wins the level's love; the next, last level wins at its own score
    // and pays its own love, also when restarted after a loss; exit to the rooms.
    [Fact]
    public void CuttingFruitsWinsLoveThenNextLevelAndExit()
    {
        NinjaUIController ui = Scene();
        Input.SetMouseButton(0, true);
        for (int i = 0; i < 2; i++) Assert.True(Cut<FruitController>() == null);
        Engine.Frame(60); // two fruits in the air: the win, then one that pays nothing more
        for (int i = 0; i < 2; i++) Assert.True(Cut<FruitController>() == null);
        Assert.True(ui.winWindow.activeSelf);
        Assert.Equal(5, ControllerSaveLove.GetLove());

        ui.NextLevel();
        Engine.Frame();
        Assert.Equal("0", ui.scoreText.text);
        Assert.True(ui.playWindow.activeSelf);
        for (int i = 0; i < 4; i++) Cut<FruitController>(); // the last level wants its own score, more than 4
        Assert.True(ui.playWindow.activeSelf);
        Cut<BombController>();
        ui.RestartLevel(); // the lost level again
        for (int i = 0; i < 4; i++) Cut<FruitController>();
        Assert.True(ui.playWindow.activeSelf);
        Cut<FruitController>();
        Assert.False(ui.playWindow.activeSelf);
        Assert.Equal(5 + 7, ControllerSaveLove.GetLove());

        ui.Exit();
        Engine.Frame();
        Assert.Equal("2_Rooms", SceneManager.GetActiveScene().name);
    }

    // A fruit shows one skin, flies up under gravity and is gone once it falls back; an idle sword cuts nothing;
    // cutting a bomb loses and stops the throwing; a restart starts again.
    [Fact]
    public void FruitsFlyAndFallBombLoses()
    {
        NinjaUIController ui = Scene();
        Assert.True(Engine.FramesUntil(() => Object.FindObjectOfType<FruitController>() != null, 100));
        FruitController fruit = Object.FindObjectOfType<FruitController>();
        Assert.Single(fruit.skins, s => s.activeSelf);
        float start = fruit.transform.position.y;
        Engine.Frame(50);
        Assert.True(fruit.transform.position.y > start + 3);
        Engine.Call(Object.FindObjectOfType<SwordController>(), "OnTriggerEnter", fruit.GetComponent<Collider>());
        Assert.True(Engine.FramesUntil(() => fruit == null, 200));
        Assert.Equal("0", ui.scoreText.text);

        Input.SetMouseButton(0, true);
        Engine.Frame();
        Cut<BombController>();
        Assert.True(ui.loseWindow.activeSelf);
        Engine.Frame(150);
        Assert.Empty(Object.FindObjectsOfType<FruitController>());
        ui.RestartLevel();
        Assert.True(Engine.FramesUntil(() => Object.FindObjectOfType<FruitController>() != null, 100));
    }
}
