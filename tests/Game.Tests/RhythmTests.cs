/*
 * Tests the Rhythm mini-game. Open builds one top wave from the given cell ids, plus a red and a
 * green NoteButton. The tests hit cells either with a real click or through Hit, which spawns a
 * note and delivers its collision directly. Cells that share an id fill together, so ids 0,0 make
 * one slot and 0,1 make two. The tests follow the win, timeout, wrong-colour loss, restart and
 * exit paths through the UI windows and the saved love.
 */
using System.Collections.Generic;
using Rhytm;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RhythmTests
{
    // A wave prefab whose cells have these ids (cells of one id are the same slot shown twice).
    static GameObject Wave(params int[] ids)
    {
        GameObject wave = Engine.Asset("Waves/Top");
        var cells = new List<LineCell>();
        foreach (int id in ids)
        {
            var cell = World.Make<LineCell>("Cell", wave.transform);
            cell.id = id;
            // Backgrounds and fills are given in the same red, green order as the note prefab's
            // colour children.
            Engine.Set(cell, "backgrounds", new[] { World.Obj("Red", cell.transform), World.Obj("Green", cell.transform) });
            Engine.Set(cell, "fills", new[] { World.Obj("RedFill", cell.transform), World.Obj("GreenFill", cell.transform) });
            cells.Add(cell);
        }
        wave.AddComponent<CyclycWave>().cells = cells;
        return wave;
    }

    static NoteButton Button(NoteColor color, float x)
    {
        var button = World.Make<NoteButton>(color + "Button");
        button.gameObject.layer = 8;
        button.gameObject.AddComponent<Collider>();
        button.transform.position = new Vector3(x, -4, 0);
        button.noteColor = color;
        button.coolDownDuration = 0;
        GameObject note = Engine.Asset("Note");
        note.AddComponent<Collider>();
        note.AddComponent<NoteFlying>().colors = new List<GameObject> { World.Obj("Red", note.transform), World.Obj("Green", note.transform) };
        button.noteFlyingPrefab = note;
        return button;
    }

    // The Rhythm scene: one top wave of red cells, a red and a green button.
    static RhytmUIController Open(params int[] ids)
    {
        // Names layer 8, the layer Button puts every button on, as Buttons.
        LayerMask.SetLayerName(8, "Buttons");
        RhytmUIController ui = null;
        Engine.Build(() =>
        {
            World.Make<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);
            World.Make<Swipe>("Swipe");
            World.Make<ButtonsClicker>("Clicker");
            var screen = World.Make<RhytmScreenController>("Screen");
            screen.topWavePrefabs = new List<GameObject> { Wave(ids) };
            screen.buttons = new List<NoteButton> { Button(NoteColor.Red, 0), Button(NoteColor.Green, 1.5f) };
            var red = new List<ColorSpawnChance> { new ColorSpawnChance { color = NoteColor.Red } };
            // Red is the only top-row colour and the other rows have none, which is why a green
            // note never fills a top cell in these tests.
            screen.difficulties = new List<Rhytm.Difficulty> { new Rhytm.Difficulty { topChances = red, middleChances = new List<ColorSpawnChance>(), bottomChances = new List<ColorSpawnChance>() } };
            ui = World.Make<RhytmUIController>("UI");
            ui.screenController = screen;
            MiniGameUI.Texts(ui);
            MiniGameUI.Windows(ui);
            ui.timerText = World.Label("Timer");
        });
        Engine.Frame();
        return ui;
    }

    // A note from the button, as it hits the cell.
    static void Hit(NoteButton button, LineCell cell)
    {
        // Earlier notes are disabled first so that GetComponentInChildren finds the note just
        // spawned; the cell then gets the collision directly.
        button.DisableFlyingNotes();
        button.SpawnNote(0.1f);
        Engine.Call(cell, "OnCollisionEnter", new Collision(button.GetComponentInChildren<NoteFlying>().GetComponent<Collider>()));
    }

    [Fact]
    public void FilledWaveWinsLoveTimeOutLosesRestartAndExit()
    {
        World.Fresh();
        World.Keepers();
        RhytmUIController ui = Open(0, 0);
        // A one-frame press over the red button, which launches the red note asserted below.
        Input.mousePosition = new Vector3(540, 192, 0);
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Input.SetMouseButton(0, false);
        Engine.Frame();
        NoteFlying note = Object.FindObjectOfType<NoteFlying>();
        Assert.Equal(NoteColor.Red, note.NoteColor);

        LineCell[] cells = Object.FindObjectsOfType<LineCell>();
        // Both cells share id 0, so hitting one fills both and completes the wave: a win worth 5
        // love.
        Engine.Call(cells[0], "OnCollisionEnter", new Collision(note.GetComponent<Collider>()));
        Assert.True(cells[1].IsFilled());
        Assert.True(ui.winWindow.activeSelf);
        Assert.Equal(5, ControllerSaveLove.GetLove());
        Assert.Equal("5", ui.winScoreText.text);

        ui.NextLevel();
        Engine.Frame();
        Assert.False(ui.winWindow.activeSelf);
        Assert.All(Object.FindObjectsOfType<LineCell>(), c => Assert.False(c.IsFilled()));
        // The next level's wave starts empty and is left alone until the round's timer runs out
        // into a loss within 3200 frames.
        Assert.True(Engine.FramesUntil(() => ui.loseWindow.activeSelf, 3200));
        Assert.Equal("0", ui.loseScoreText.text);

        ui.RestartLevel();
        Engine.Frame();
        Assert.True(ui.playWindow.activeSelf);
        Assert.False(ui.loseWindow.activeSelf);
        Assert.Equal("59", ui.timerText.text);
        ui.Exit();
        Engine.Frame();
        Assert.Equal("2_Rooms", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void NoteOfTheCellsColourFillsItAnotherColourOnAFilledCellLosesOnceAndLateNotesDoNotWin()
    {
        World.Fresh();
        World.Keepers();
        RhytmUIController ui = Open(0, 1);
        NoteButton red = ui.screenController.buttons[0], green = ui.screenController.buttons[1];
        LineCell[] cells = Object.FindObjectsOfType<LineCell>();

        // A green note leaves the cell empty; after two red hits it is filled, the cell with the
        // other id stays empty and the round stays open.
        Hit(green, cells[0]);
        Assert.False(cells[0].IsFilled());
        Hit(red, cells[0]);
        Hit(red, cells[0]);
        Assert.True(cells[0].IsFilled());
        Assert.False(cells[1].IsFilled());
        Assert.False(ui.winWindow.activeSelf || ui.loseWindow.activeSelf);

        // A green note on the now filled cell ends the round in a loss.
        Hit(green, cells[0]);
        Assert.True(ui.loseWindow.activeSelf);

        // Notes still flying after the loss: one on a filled cell, one filling the last cell.
        int losses = 0;
        // Subscribed after the loss, so the count shows only later loss events; none should come,
        // and filling the last cell must not win.
        ui.screenController.lose += () => losses++;
        Hit(green, cells[0]);
        Hit(red, cells[1]);
        Assert.Equal(0, losses);
        Assert.False(ui.winWindow.activeSelf);
        Assert.Equal(0, ControllerSaveLove.GetLove());
    }
}
