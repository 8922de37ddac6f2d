using UnityEngine;

// What a mini-game's UI holds in its scene: the score texts and the play window, the win and lose windows hidden.
public static class MiniGameUI
{
    public static void Texts(object ui)
    {
        foreach (string name in new[] { "scoreText", "winScoreText", "loseScoreText" }) Engine.Set(ui, name, World.Label(name));
    }

    public static void Windows(object ui)
    {
        Engine.Set(ui, "playWindow", World.Obj("Play"));
        foreach (string name in new[] { "winWindow", "loseWindow" }) Engine.Set(ui, name, Hidden(name));
    }

    // A result window: in the scene, hidden until the game ends.
    public static GameObject Hidden(string name)
    {
        GameObject window = World.Obj(name);
        window.SetActive(false);
        return window;
    }
}
