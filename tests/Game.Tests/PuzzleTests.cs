using System.Linq;
using Puzzle;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PuzzleTests
{
    // The Puzzle scene: the swipe reader, the board with its part prefab and two difficulties, the UI.
    static PuzzleUIController Scene()
    {
        World.Fresh();
        World.Keepers();
        PuzzleUIController ui = null;
        Engine.Build(() =>
        {
            World.Make<Swipe>("Swipe");
            GameObject prefab = Engine.Asset("PuzzlePart");
            prefab.AddComponent<RectTransform>();
            prefab.AddComponent<PuzzlePart>().image = prefab.AddComponent<RawImage>();
            var board = World.Make<PuzzleScreenController>("Board");
            board.puzzlePartPrefab = prefab.GetComponent<RectTransform>();
            board.puzzleHolder = World.Make<RectTransform>("Holder");
            board.puzzleTextures = new() { Resources.Load<Texture2D>("Puzzle/Girl") };
            board.difficulties = new() { new Difficulty { slices = 2, roundTimeout = 20, reward = 3 }, new Difficulty { slices = 3 } };
            ui = World.Make<PuzzleUIController>("UI");
            ui.screenController = board;
            World.Wire(ui);
            ui.winWindow.SetActive(false);
            ui.loseWindow.SetActive(false);
        });
        Engine.Frame(360); // the 7 s preview, then the parts are shuffled
        return ui;
    }

    // A drag on a part as the player does it: press on the part, move the finger 100 px, let go.
    static void SwipeOn(PuzzlePart part, Vector2 direction)
    {
        part.StartDragging();
        Input.mousePosition = Vector3.zero;
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Input.mousePosition = direction * 100;
        Engine.Frame(2);
        Input.SetMouseButton(0, false);
        Engine.Frame();
    }

    static PuzzlePart[] Parts() { return Object.FindObjectsOfType<PuzzlePart>(); }

    // G9: solve the shuffled picture by swipes, win its love, go on to the next (bigger) board, exit to the rooms.
    [Fact]
    public void SolvedBySwipesWinsLoveThenNextLevelAndExit()
    {
        PuzzleUIController ui = Scene();
        Assert.Equal(4, Parts().Length);
        Assert.Contains(Parts(), p => p.puzzleCurrentPosition != p.puzzleRightPosition);

        foreach (PuzzlePart p in Parts().OrderBy(q => q.puzzleRightPosition.y).ThenBy(q => q.puzzleRightPosition.x))
            for (int i = 0; i < 4 && p.puzzleCurrentPosition != p.puzzleRightPosition; i++)
            {
                Vector2Int d = p.puzzleRightPosition - p.puzzleCurrentPosition;
                SwipeOn(p, d.x != 0 ? new Vector2(Mathf.Sign(d.x), 0) : new Vector2(0, Mathf.Sign(d.y)));
            }
        Assert.All(Parts(), p => Assert.Equal(p.puzzleRightPosition, p.puzzleCurrentPosition));
        Assert.False(ui.winWindow.activeSelf);
        Engine.Frame(110); // the win window comes 2 s later
        Assert.True(ui.winWindow.activeSelf);
        Assert.False(ui.playWindow.activeSelf);
        Assert.Equal(3, ControllerSaveLove.GetLove());

        ui.NextLevel();
        Engine.Frame();
        Assert.True(ui.playWindow.activeSelf);
        Assert.False(ui.winWindow.activeSelf);
        Assert.Equal(9, Parts().Length);

        ui.Exit();
        Engine.Frame();
        Assert.Equal("2_Rooms", SceneManager.GetActiveScene().name);
    }

    // A swipe off the board's edge moves nothing; a neighbour swap moves both parts; the round times out into a loss.
    [Fact]
    public void EdgeSwipeIgnoredAndTimeoutLoses()
    {
        PuzzleUIController ui = Scene();
        PuzzlePart corner = Parts().First(p => p.puzzleCurrentPosition == Vector2Int.zero);
        PuzzlePart right = Parts().First(p => p.puzzleCurrentPosition == new Vector2Int(1, 0));
        SwipeOn(corner, Vector2.left);
        SwipeOn(corner, Vector2.down);
        Assert.Equal(Vector2Int.zero, corner.puzzleCurrentPosition);
        SwipeOn(corner, Vector2.right);
        Assert.Equal(new Vector2Int(1, 0), corner.puzzleCurrentPosition);
        Assert.Equal(Vector2Int.zero, right.puzzleCurrentPosition);

        Assert.True(Engine.FramesUntil(() => ui.loseWindow.activeSelf, 1000));
        Assert.True(Time.time > 7 + 20);
        Assert.Equal(0, ControllerSaveLove.GetLove());
        ui.RestartLevel();
        Assert.True(ui.playWindow.activeSelf);
        Assert.False(ui.loseWindow.activeSelf);
    }
}
