using Reversi;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ReversiTests
{
    GameController game;
    UIController ui;
    CommonUIController common;

    // The Reversi scene: the board (under the play window), its chip prefab, the counters, the windows and a camera.
    void Scene()
    {
        World.Fresh();
        World.Keepers();
        GameObject chip = Engine.Asset("Reversi/Chip");
        chip.transform.localScale = Vector3.one * 0.5f;
        chip.AddComponent<Collider>();
        var uiChip = chip.AddComponent<UIChip>();
        Engine.Set(uiChip, "animator", chip.AddComponent<Animator>());
        Engine.Set(uiChip, "audioSource", chip.AddComponent<AudioSource>());
        Engine.Set(uiChip, "placeClip", Resources.Load<AudioClip>("Reversi/Place"));
        Engine.Set(uiChip, "reverseClip", Resources.Load<AudioClip>("Reversi/Reverse"));
        Engine.Build(() =>
        {
            World.Make<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);
            GameObject play = World.Obj("PlayWindow");
            game = World.Make<GameController>("Board", play.transform);
            ui = game.gameObject.AddComponent<UIController>();
            ui.uiChip = chip;
            ui.gameController = game;
            ui.whitesCount = World.Label("Whites");
            ui.blacksCount = World.Label("Blacks");
            ui.chipsForHeart = 2;
            common = World.Make<CommonUIController>("UI");
            common.screenController = ui;
            common.playWindow = play;
            common.winWindow = MiniGameUI.Hidden("Win");
            common.loseWindow = MiniGameUI.Hidden("Lose");
            common.winScoreText = World.Label("WinScore");
            common.loseScoreText = World.Label("LoseScore");
        });
        Engine.Frame();
    }

    // A tap on a cell's chip, through the camera.
    void Click(int x, int y)
    {
        float h = Camera.main.orthographicSize, w = h * Screen.width / Screen.height;
        Input.mousePosition = new Vector3(((x * 0.85f - 2.98f) / w + 1) / 2 * Screen.width, ((-y * 0.85f + 2.98f) / h + 1) / 2 * Screen.height, 0);
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Input.SetMouseButton(0, false);
    }

    // G2: the player's last move takes every black disc: a win, three times the reward banked once, even with the
    // board beside the play window; restart resets the board.
    [Fact]
    public void WinBanksLoveThenRestart()
    {
        Scene();
        game.transform.SetParent(null);
        game.board.MakeMove(ChipType.WHITE, 5, 3);
        Click(3, 5);
        Engine.Frame(3);
        Assert.True(common.winWindow.activeSelf);
        Assert.False(common.playWindow.activeSelf);
        Assert.Equal("3", common.winScoreText.text);
        Assert.Equal(9, ControllerSaveLove.GetLove());

        common.RestartLevel();
        Engine.Frame();
        Assert.True(common.playWindow.activeSelf);
        Assert.Equal("2", ui.whitesCount.text);
        Assert.Equal("2", ui.blacksCount.text);
    }

    // G2: the computer (Black) moves after its pause and takes the last white disc: a loss, no love.
    [Fact]
    public void ComputerMoveEndsInLoss()
    {
        Scene();
        game.board.MakeMove(ChipType.BLACK, 3, 2);
        game.currentPlayer = ChipType.BLACK;
        Engine.Frame(50);
        Assert.Equal(1, game.board.WhiteCount);
        Assert.True(Engine.FramesUntil(() => common.loseWindow.activeSelf, 200));
        Assert.Equal(0, game.board.WhiteCount);
        Assert.Equal("0", common.loseScoreText.text);
        Assert.Equal(0, ControllerSaveLove.GetLove());
    }

    // A move flips every bracketed line at once and no other disc; a reset gives White the first move; a side without
    // a move passes the turn.
    [Fact]
    public void FlipsBracketedLinesAndPasses()
    {
        Scene();
        game.MakeMove(4, 2);
        game.MakeMove(3, 2);
        game.MakeMove(2, 2);
        Assert.Equal(ChipType.WHITE, game.board[3, 2]);
        Assert.Equal(ChipType.WHITE, game.board[3, 3]);
        Assert.Equal(ChipType.BLACK, game.board[3, 4]);
        Assert.Equal(6, game.board.WhiteCount);

        game.ResetGame(); // Black to move: the new game still starts with White
        Assert.Equal(ChipType.WHITE, game.currentPlayer);
        int[] moves = { 4, 2, 5, 2, 6, 2, 6, 1, 2, 4, 7, 2, 7, 0, 5, 0 };
        for (int i = 0; i < moves.Length; i += 2)
            game.MakeMove(moves[i], moves[i + 1]);
        Assert.False(game.HavePossibleMoves());
        Engine.Frame();
        Assert.Equal(ChipType.BLACK, game.currentPlayer);
    }
}
