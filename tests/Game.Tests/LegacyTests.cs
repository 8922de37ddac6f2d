/*
 * Runs the older game scripts inside a test harness: each test starts from World.Fresh, builds and
 * wires objects in Engine.Build, then drives them with Engine.Frame and Engine.FramesUntil and
 * checks results in scene objects, sprites and PlayerPrefs. The dress-up test also relies on
 * GlobalVariable, ClothB and CreateScence keeping their first Instance when a second copy is
 * built. Screen size and sleep timeout are set directly before frames run, because the camera,
 * text and GUI helpers read them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LegacyTests
{
    // X1: a type-6 message shows her special picture; when the bubble closes she is redrawn with
    // the mood GlobalVariable keeps, and that mood's line follows.
    [Fact]
    public void DressUpRoomShowsMessageThenRedrawsHerMood()
    {
        World.Fresh();
        CreateScence scene = null;
        Message message = null;
        Engine.Build(() =>
        {
            World.Make<GlobalVariable>("Global");
            World.Make<ClothB>("Cloth");
            scene = World.Make<CreateScence>("Scene");
            message = World.Make<Message>("Message");
            message.Text3D = World.Make<TextMesh>("Text").gameObject;
            message.DialogBox = new GameObject("Box");
            // The bubble starts hidden, so the later waits can tell when AddMessage shows it and
            // when it closes.
            message.gameObject.SetActive(false);
            scene.Message = message.gameObject;
            scene.Room = World.Make<SpriteRenderer>("Room").gameObject;
            scene.Girl = World.Make<SpriteRenderer>("Girl").gameObject;
            scene.Head = World.Make<SpriteRenderer>("Head").gameObject;
            scene.NewArrayTypeRoomGirl_1 = Enumerable.Range(0, 4).Select(i => Resources.Load<Sprite>("Room" + i)).ToArray();
            // Eight bath sprites named Bath0 to Bath7; the expected names Bath6 and Bath4 below
            // are entries of this array.
            scene.NewArrayTypeBathroomGirl_1 = Enumerable.Range(0, 8).Select(i => Resources.Load<Sprite>("Bath" + i)).ToArray();
        });
        Engine.Frame();
        Assert.Equal(50, PlayerPrefs.GetInt("Mood"));

        scene.CreateRoom(3, 0, 1, 0, 0, 0, 0, 0, 0, 2, 1);
        // Type 6 gives sprite Bath6. The text breaks after the 14 characters "Look at my new", and
        // the space stays at the start of the second line.
        scene.AddMessage("Look at my new bubbles!", 6);
        Engine.Frame();
        SpriteRenderer girl = scene.Girl.GetComponent<SpriteRenderer>();
        Assert.Equal("Bath6", girl.sprite.name);
        Assert.Equal("Look at my new\n bubbles!", message.Text3D.GetComponent<TextMesh>().text);
        Assert.Equal(2, PlayerPrefs.GetInt("Body"));

        // Starting from mood 50, adding 70 gives 120, which the assertion expects capped at 100;
        // love of -5 is expected to stay at 0.
        GlobalVariable.Instance.SetMood(70);
        GlobalVariable.Instance.SetLove(-5);
        Assert.Equal(100, PlayerPrefs.GetInt("Mood"));
        Assert.Equal(0, PlayerPrefs.GetInt("Love"));
        // Waits up to 300 frames for the bubble to close. Only then is the girl redrawn for the
        // stored mood.
        Assert.True(Engine.FramesUntil(() => !message.gameObject.activeSelf, 300));
        Assert.Equal("Bath4", girl.sprite.name);
        Assert.True(Engine.FramesUntil(() => message.gameObject.activeSelf, 3));
        // Line breaks are removed before the lookup, so the shown text must match an entry of that
        // array once the breaks are gone.
        Assert.Contains(message.Text3D.GetComponent<TextMesh>().text.Replace("\n", ""), Lang.ArrayMessageGirl_3_5);
        Assert.Equal(new Vector3(0.6f, 0.5f, 1f), message.DialogBox.transform.localScale);

        // a first word of 19 letters or more: the line breaks after it, or not at all when it is alone
        foreach (string line in new[] { "Supercalifragilistic is long", "Supercalifragilisticexpialidocious" })
        {
            // Hides the bubble first, so each line is shown as a new message.
            message.gameObject.SetActive(false);
            scene.AddMessage(line, 1);
            Engine.Frame();
            // "Supercalifragilistic" has 20 letters, so the break comes right after it. The single
            // long word has no " is", so Replace leaves it unchanged and no break is expected.
            Assert.Equal(line.Replace("c is", "c\n is"), message.Text3D.GetComponent<TextMesh>().text);
        }

        // a second set woken beside the first leaves the first in charge, with her mood
        GlobalVariable global = GlobalVariable.Instance;
        ClothB cloth = ClothB.Instance;
        global.SetMood(-60);
        Engine.Build(() => { World.Make<GlobalVariable>("Global2"); World.Make<ClothB>("Cloth2"); World.Make<CreateScence>("Scene2"); });
        Engine.Frame();
        Assert.True(GlobalVariable.Instance == global && ClothB.Instance == cloth && CreateScence.Instance == scene);
        Assert.Equal(40, global.Mood);
    }

    // X2: the AI moves beside the most victims, a one-step move scoring over a jump; with nothing to score it
    // still moves to a cell of the board.
    [Fact]
    public void BoardAgentPicksTheMoveThatCapturesMost()
    {
        World.Fresh();
        // The cells form a 3 by 3 grid: the tens digit is the row and the ones digit is the
        // column.
        var board = new List<short> { 0, 1, 2, 10, 11, 12, 20, 21, 22 };
        var me = new CPlayer { cells = new List<short> { 0 } };
        var her = new CPlayer { cells = new List<short> { 21, 22 } };
        var players = new List<CPlayer> { me, her };

        CellInfo move = new CPlayerAgent().run(board, players, me.cells, her.cells);
        // Cell 11 touches both 21 and 22, so the one-step move from 0 to 11 is expected to win,
        // with score 3.
        Assert.Equal((0, 11, 3), (move.from_cell, move.to_cell, move.score));

        // every move scores 0 (only jumps, none beside her): still a cell of the board
        board = new List<short> { 2, 4, 22, 42, 44 };
        me.cells = new List<short> { 22 };
        her.cells = new List<short> { 44 };
        move = new CPlayerAgent().run(board, players, me.cells, her.cells);
        Assert.Equal((22, 0), (move.from_cell, move.score));
        Assert.Contains(move.to_cell, board);
    }

    // X3: camera sizes, text width and GUI scale follow the screen (turned back to the default portrait).
    [Fact]
    public void ScreenHelpersFollowTheScreenSize()
    {
        World.Fresh();
        // A landscape screen: 1080 / 1920 = 0.5625.
        Screen.width = 1920; Screen.height = 1080;
        Camera main = null, other = null;
        RectTransform label = null;
        Transform scaled = null;
        Engine.Build(() =>
        {
            main = World.Make<Camera>("Main");
            main.tag = "MainCamera";
            main.gameObject.AddComponent<CameraScript>();
            other = World.Make<Camera>("Gui");
            other.gameObject.AddComponent<CameraRatio>();
            TextScaler scaler = World.Make<TextScaler>("Scaler");
            label = World.Make<RectTransform>("Label");
            label.sizeDelta = new Vector2(1000, 80);
            scaled = new GameObject("Scaled").transform;
            Engine.Set(scaler, "scaleRectTransforms", new[] { label });
            Engine.Set(scaler, "scaleObject", scaled);
        });
        Engine.Frame();
        // 7.12 × 0.5625 × 0.5 = 2.0025.
        Assert.Equal(7.12f * 1080 / 1920 * 0.5f, main.orthographicSize, 3);
        Assert.Equal(768f * 1080 / 1920, other.orthographicSize, 3);
        // (0.5625 − 1.33) × 580 = −445.15, so the width grows from 1000 to 1445.15. The scaled
        // object's x scale becomes 1.44515.
        float width = 1000 - (1080f / 1920 - 1.33f) * 580;
        Assert.Equal(new Vector2(width, 80), label.sizeDelta);
        Assert.Equal(width / 1000, scaled.localScale.x, 4);

        // With 10 units to be seen on a portrait screen, the size is 10 × 1920 / 1080 × 0.5 ≈
        // 8.889.
        main.gameObject.AddComponent<Rockpaper.CameraScript>().widthToBeSeen = 10f;
        Screen.width = 1080; Screen.height = 1920;
        Engine.Frame();
        Assert.Equal(10f * 1920 / 1080 * 0.5f, main.orthographicSize, 3);

        CGUIScaleModifier.apply_scale();
        // 1920 / 480 gives a GUI scale of 4.
        Assert.Equal(1920f / 480, GUI.matrix.m00, 4);
        CGUIScaleModifier.restore_scale();
        Assert.Equal(Matrix4x4.identity, GUI.matrix);
    }

    // X3: the sleep controller keeps the screen on and survives scene loads; followers copy, look
    // at and sound out their targets; the folder shuffle keeps the three places.
    [Fact]
    public void FollowersAndSleepModeAndFolderShuffle()
    {
        World.Fresh();
        // Resets the timeout, so NeverSleep after the first frame can only come from
        // SleepModeController.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Transform target = null, looker = null;
        CopyPosition copy = null;
        CurrentVolume volume = null;
        Transform[] folders = null;
        FolderPositionChanger changer = null;
        Engine.Build(() =>
        {
            World.Make<SleepModeController>("Sleep");
            target = new GameObject("Target").transform;
            target.position = new Vector3(3, 0, 4);
            copy = World.Make<CopyPosition>("Copy");
            Engine.Set(copy, "target", target);
            ControlLookAtObjects look = World.Make<ControlLookAtObjects>("Look");
            look.lookAtObj = target.gameObject;
            look.alwaysLookAt = true;
            looker = look.transform;
            volume = World.Make<AudioSource>("Music").gameObject.AddComponent<CurrentVolume>();
            volume.Volume = 1f;
            folders = Enumerable.Range(0, 3).Select(i => new GameObject("Folder" + i).transform).ToArray();
            for (int i = 0; i < 3; i++) folders[i].position = new Vector3(i, 0, 0);
            changer = World.Make<FolderPositionChanger>("Folders");
            Engine.Set(changer, "folders", folders);
        });
        Engine.Frame();
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(target.position, copy.transform.position);
        // From the origin to (3, 0, 4), the distance is 5, so the forward z is 4 / 5 = 0.8.
        Assert.Equal(0.8f, (looker.rotation * Vector3.forward).z, 4);
        // The volume was set to 1, yet it is expected to read 0 after one frame.
        Assert.Equal(0f, volume.Volume);

        changer.ChangePositions();
        // The middle folder moves to x = 0, while the three positions 0, 1 and 2 are all still in
        // use.
        Assert.Equal(0f, folders[1].position.x);
        Assert.Equal(new[] { 0f, 1f, 2f }, folders.Select(f => f.position.x).OrderBy(x => x));

        // After a scene load, a SleepModeController must still be found.
        Engine.Open("2_Rooms");
        Assert.NotNull(Object.FindObjectOfType<SleepModeController>());
    }
}
