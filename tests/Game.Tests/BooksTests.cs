/*
 * Plays the Books mini game from start to finish. Config makes a BooksConfig around a single book
 * prefab. Open registers a scene builder that wires the UI, a game with two shelves and the
 * GameManager, then opens the scene and runs a frame. JoinBooks stands in for the player's drags.
 * The tests check the level counter, love, the help arrow, the timeout's lose screen, reload and
 * exit, and that a shelf solved at once is made again.
 */
using System.Linq;
using MiniGames;
using MiniGames.Books;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BooksTests
{
    static BooksConfig Config()
    {
        // Every book comes from this one prefab. The first level starts with 2 books, and the
        // second test counts 3 at level 2.
        var config = ScriptableObject.CreateInstance<BooksConfig>();
        GameObject book = Engine.Asset("Books/Blue");
        book.AddComponent<BoxCollider2D>();
        book.AddComponent<BookController>();
        book.AddComponent<DragObject>();
        config.booksPrefabs = new[] { book }.ToList();
        config.shelfWidth = 10;
        config.maxDistancePercentToRaycast = 1;
        // The first test expects a clone of this arrow at the first book's position until the
        // shelf is solved.
        config.helpArrowPrefab = Engine.Asset("Arrow");
        config.girlsSprites = new[] { Resources.Load<Sprite>("Girl0") }.ToList();
        config.startBooksCount = 2;
        return config;
    }

    // The Books scene: camera, UI, the game with two shelves, GameManager; the UI's exit and reload wired to it.
    static UIController Open()
    {
        BooksConfig config = Config();
        // The scene is registered as a builder rather than built once, so a reload can build Books
        // again; the first test checks that it yields a different UIController.
        Engine.SceneBuilders["Books"] = () =>
        {
            World.Make<Camera>("Main Camera");
            var ui = World.Make<UIController>("UI");
            Engine.Set(ui, "_girlImages", new[] { World.Make<Image>("Girl") });
            Engine.Set(ui, "_timer", World.Label("Timer"));
            Engine.Set(ui, "_levelCounter", World.Label("Level"));
            Engine.Set(ui, "_loseScreen", World.Obj("LoseScreen"));
            Engine.Set(ui, "_scores", new[] { World.Label("Score") });
            Engine.Set(ui, "_bottomPanel", World.Obj("BottomPanel"));
            var game = World.Make<MiniGames.Books.GameController>("Game");
            Engine.Set(game, "_shelfs", new[] { Shelf("Shelf1", 0), Shelf("Shelf2", -3) });
            var manager = World.Make<GameManager>("GameManager");
            Engine.Set(manager, "_config", config);
            manager._gameController = game;
            manager._uiController = ui;
            // Exit and reload reach the GameManager only through these listeners; without them,
            // OnReloadPressed and OnExitPressed would reach nothing.
            ui.onExitPressed.AddListener(manager.OnExit);
            ui.onReloadPressed.AddListener(manager.OnReload);
        };
        Engine.Open("Books");
        Engine.Frame();
        return Object.FindObjectOfType<UIController>();
    }

    /// <summary>
    /// The two shelves stand 3 apart on y, the first at the origin.
    /// </summary>
    static BoxCollider2D Shelf(string name, float y)
    {
        var shelf = World.Make<BoxCollider2D>(name);
        shelf.transform.position = new Vector3(0, y, 0);
        return shelf;
    }

    static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    // Drags the books side by side, 0.9 apart on the first shelf, as the player's finger would.
    static void JoinBooks()
    {
        DragObject[] books = Object.FindObjectsOfType<DragObject>();
        for (int i = 0; i < books.Length; i++)
        {
            // OnMouseDrag is invoked directly. The pointer moves 172.8 pixels right per book at a
            // fixed height, since nothing delivers pointer events to the component.
            Input.mousePosition = new Vector3(540 + i * 172.8f, 1152, 0);
            Engine.Call(books[i], "OnMouseDrag");
        }
    }

    [Fact]
    public void ShelfSolvedGivesAHeartTimeOutLosesReloadAndExit()
    {
        World.Fresh();
        World.Keepers();
        UIController ui = Open();
        Assert.Equal("1", Text("Level"));
        Assert.Equal(10, ControllerSaveLove.GetLove());
        Vector3 first = Object.FindObjectsOfType<BookController>().First().transform.position;
        Assert.Equal(first, GameObject.Find("Arrow(Clone)").transform.position);

        // Twenty frames pass before the drag. The second test shows that a shelf solved right
        // after it was made does not count.
        Engine.Frame(20);
        Assert.Equal("1", Text("Level"));
        JoinBooks();
        Assert.True(Engine.FramesUntil(() => Text("Level") == "2", 100));
        Assert.Equal(11, ControllerSaveLove.GetLove());
        Assert.Null(GameObject.Find("Arrow(Clone)"));

        // The level 2 shelf is left unsolved until time runs out, which shows the lose screen and
        // removes the bottom panel within 1000 frames.
        Assert.True(Engine.FramesUntil(() => GameObject.Find("LoseScreen") != null, 1000));
        Assert.Null(GameObject.Find("BottomPanel"));

        ui.OnReloadPressed();
        Engine.Frame(2);
        Assert.NotSame(ui, Object.FindObjectOfType<UIController>());
        Assert.Null(GameObject.Find("LoseScreen"));
        Object.FindObjectOfType<UIController>().OnExitPressed();
        Engine.Frame();
        Assert.Equal("2_Rooms", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ShelfSolvedRightAfterItIsMadeIsABadSetAndIsMadeAgain()
    {
        World.Fresh();
        World.Keepers();
        Open();
        Engine.Frame(20);
        JoinBooks();
        Engine.FramesUntil(() => Text("Level") == "2", 100);
        BookController[] set = Object.FindObjectsOfType<BookController>();

        // Worked case: the second join comes 3 frames into level 2, so the level stays "2" and
        // love stays 11. A new set of 3 books replaces the old one and shares none of its books.
        JoinBooks();
        Engine.Frame(3);
        Assert.Equal("2", Text("Level"));
        Assert.Equal(11, ControllerSaveLove.GetLove());
        BookController[] again = Object.FindObjectsOfType<BookController>();
        Assert.Equal(3, again.Length);
        Assert.Empty(again.Intersect(set));
    }
}
