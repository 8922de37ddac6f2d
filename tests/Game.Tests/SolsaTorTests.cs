using System.Linq;
using SolsaTor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SolsaTorTests
{
    GameUIController game;
    CommonUIController common;
    PlayerControls player;

    // The SolsaTor scene: the table with its slot prefabs and empty-slot marks, both controls, the windows.
    void Scene()
    {
        World.Fresh();
        World.Keepers();
        GameObject slot = Engine.Asset("SolsaTor/Slot");
        var slotRect = slot.AddComponent<RectTransform>();
        slot.AddComponent<DesktopSlot>();
        for (int i = 0; i < 4; i++) World.Obj("CW" + i * 90, slot.transform);
        Engine.Build(() =>
        {
            GameObject play = World.Obj("PlayWindow");
            game = World.Make<GameUIController>("Table", play.transform);
            game.slotPrefabs = Enumerable.Repeat(slotRect, 12).ToList();
            game.slotsHolder = World.Obj("Slots", play.transform).transform;
            game.emptySlots = Enumerable.Range(1, 12).Select(i => World.Make<Image>("Empty" + i, play.transform).gameObject).ToList();
            player = World.Make<PlayerControls>("Player", play.transform);
            player.controlsHolder = World.Make<RectTransform>("PlayerCursor", play.transform).gameObject;
            player.border = World.Make<RectTransform>("PlayerBorder", play.transform);
            player.applyButton = World.Make<Button>("Apply", play.transform);
            game.playerControls = player;
            var ai = World.Make<AIController>("AI", play.transform);
            ai.controlsHolder = World.Make<RectTransform>("AICursor", play.transform).gameObject;
            ai.border = World.Make<RectTransform>("AIBorder", play.transform);
            game.aiController = ai;
            common = World.Make<CommonUIController>("UI");
            common.screenController = game;
            common.playWindow = play;
            common.winWindow = MiniGameUI.Hidden("Win");
            common.loseWindow = MiniGameUI.Hidden("Lose");
            common.winScoreText = World.Label("WinScore");
        });
        Engine.Frame();
    }

    // A position late in the game: every cell taken but the given ones.
    void LeaveFree(params int[] xy)
    {
        for (int x = 0; x < 8; x++)
            for (int y = 0; y < 8; y++)
                player.table.cells[x, y] = 13;
        for (int i = 0; i < xy.Length; i += 2)
            player.table.cells[xy[i], xy[i + 1]] = 0;
    }

    // G1: the player's figure takes the last place, so the computer has no move: a win banks its reward; next level.
    [Fact]
    public void WinBanksLoveThenNextLevel()
    {
        Scene();
        LeaveFree(0, 0, 0, 1, 0, 2, 0, 3, 0, 4);
        game.SelectFigure(6);
        player.MoveLeft(); player.MoveLeft(); player.MoveUp(); player.MoveUp();
        player.ApplyMove();
        Assert.True(common.winWindow.activeSelf);
        Assert.Equal("10", common.winScoreText.text);
        Assert.Equal(10, ControllerSaveLove.GetLove());

        common.NextLevel();
        Engine.Frame();
        Assert.Equal(0, game.slotsHolder.childCount);
        Assert.Empty(player.table.usedFigures);
        Assert.Equal(15, game.GetRewardAmount());
    }

    // G1: after the player's cross, the computer walks its figure to the last strip and places it: a loss; restart.
    [Fact]
    public void ComputerTakesLastPlaceThenRestart()
    {
        Scene();
        LeaveFree(0, 0, 0, 1, 0, 2, 0, 3, 0, 4, 5, 4, 4, 5, 5, 5, 6, 5, 5, 6);
        game.SelectFigure(10);
        player.MoveRight(); player.MoveRight(); player.MoveDown(); player.MoveDown();
        player.ApplyMove();
        Assert.False(player.table.humanTurn);
        Assert.True(Engine.FramesUntil(() => common.loseWindow.activeSelf, 2000));
        Assert.Equal(new[] { 10, 6 }, player.table.usedFigures);
        Assert.Equal(6, player.table.cells[0, 3]);
        Assert.Equal(0, ControllerSaveLove.GetLove());

        common.RestartLevel();
        Assert.True(common.playWindow.activeSelf);
        Assert.True(player.table.humanTurn);
        Assert.True(game.emptySlots.All(s => s.activeSelf));
    }

    // A figure that would leave the table or cover a placed one is refused: the button is off and nothing is placed.
    [Fact]
    public void RefusesPlacementOffTableOrOverFigure()
    {
        Scene();
        game.SelectFigure(6);
        for (int i = 0; i < 5; i++) player.MoveDown();
        Assert.False(player.applyButton.interactable);
        player.ApplyMove();
        Assert.Empty(player.table.usedFigures);

        player.MoveUp(); player.MoveUp(); player.MoveUp(); player.MoveUp();
        player.ApplyMove();
        Assert.Equal(new[] { 6 }, player.table.usedFigures);
        Assert.Equal(6, player.table.cells[2, 7]); // the straight five: rows 3 to 7
        player.SelectFigure(10);
        Assert.False(player.applyButton.interactable);
        player.ApplyMove();
        Assert.Single(player.table.usedFigures);
    }
}
