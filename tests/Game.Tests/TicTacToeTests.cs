/*
 * Tests for the TicTacToe field: Scene builds a 4×4 grid of places bound to one TicTacToeField
 * through Engine.Set, plus mark and finish-line prefabs and the win and lose windows. Tap fires a
 * place's OnMouseDown and then runs frames so the computer's reply can play out. Each test presets
 * cell states directly and then taps only the deciding cell.
 */
using System.Linq;
using TicTacToe;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TicTacToeTests
{
    TicTacToeField field;
    TicTacToe.Place[,] places;
    GameObject winUI, loseUI;
    Text loveText;

    // The TicTacToe scene without the girl: the 4×4 field of places, the mark and finish-line prefabs, the windows.
    void Scene()
    {
        World.Fresh();
        Engine.Build(() =>
        {
            field = World.Make<TicTacToeField>("Field");
            places = new TicTacToe.Place[4, 4];
            // rows[y].PlaceLine[x] and places[x, y] hold the same place, so row y of the field is
            // the y index of places.
            var rows = new ToeField[4];
            for (int y = 0; y < 4; y++)
            {
                rows[y] = new ToeField();
                for (int x = 0; x < 4; x++)
                {
                    places[x, y] = rows[y].PlaceLine[x] = World.Make<TicTacToe.Place>("Place" + x + y);
                    // Negative y puts row 0 at the top.
                    places[x, y].transform.position = new Vector3(x, -y, 0);
                    Engine.Set(places[x, y], "field", field);
                }
            }
            Engine.Set(field, "ToeFields", rows);
            foreach (string mark in new[] { "ticPrefab", "tacPrefab" })
            {
                GameObject prefab = Engine.Asset("TicTacToe/" + mark);
                // Every mark carries a TextureScale, so counting TextureScale objects tells
                // whether marks remain on screen.
                prefab.AddComponent<TextureScale>().trailRenderer = prefab.AddComponent<TrailRenderer>();
                Engine.Set(field, mark, prefab);
            }
            foreach (string line in new[] { "Hor", "Ver", "DiagDown", "DiagUp" })
                Engine.Set(field, "finishLine" + line + "Prefab", Engine.Asset("TicTacToe/" + line));
            Engine.Set(field, "winUI", winUI = MiniGameUI.Hidden("Win"));
            Engine.Set(field, "loseUI", loseUI = MiniGameUI.Hidden("Lose"));
            Engine.Set(field, "bothUI", World.Obj("Both"));
            Engine.Set(field, "addLoveIndicatorWin", loveText = World.Label("WinLove"));
        });
        Engine.Frame();
    }

    void Tap(int x, int y)
    {
        Engine.Call(places[x, y], "OnMouseDown");
        // 120 frames let the player's mark and the computer's answer both finish.
        Engine.Frame(120);
    }

    // G4: the fourth cross on the rising diagonal wins and banks 3 love; restart frees the field and clears the marks.
    [Fact]
    public void DiagonalWinBanksLoveThenRestart()
    {
        Scene();
        // With crosses at (3,0), (2,1) and (1,2), the tap at (0,3) completes the four-cell rising
        // diagonal.
        places[3, 0].State = places[2, 1].State = places[1, 2].State = State.Tic;
        Tap(0, 3);
        Assert.True(field.IsGameOver);
        Assert.True(winUI.activeSelf);
        Assert.Equal(3, ControllerSaveLove.GetLove());
        Assert.Equal("3", loveText.text);
        Assert.Equal(State.Free, places[1, 1].State);

        Assert.NotEmpty(Object.FindObjectsOfType<TextureScale>());
        field.Restart();
        Engine.Frame();
        Assert.False(field.IsGameOver);
        Assert.True(places.Cast<TicTacToe.Place>().All(p => p.State == State.Free));
        Assert.Empty(Object.FindObjectsOfType<TextureScale>());
    }

    // G4: the computer blocks three crosses in a row, then fills its own column of four: a loss, no love.
    [Fact]
    public void ComputerBlocksThenWinsColumn()
    {
        Scene();
        // Tapping (2,0) makes three crosses in row 0, so the computer must block at (3,0); that
        // gives it (3,0), (3,1) and (3,2), and (3,3) completes column 3.
        places[0, 0].State = places[1, 0].State = State.Tic;
        places[3, 1].State = places[3, 2].State = State.Tac;
        Tap(2, 0);
        Assert.Equal(State.Tac, places[3, 0].State);
        Assert.False(field.IsGameOver);

        Tap(0, 3);
        Assert.Equal(State.Tac, places[3, 3].State);
        // The lose window is polled for up to 100 frames.
        Assert.True(Engine.FramesUntil(() => loseUI.activeSelf, 100));
        Assert.False(winUI.activeSelf);
        Assert.Equal(0, ControllerSaveLove.GetLove());
    }
}
