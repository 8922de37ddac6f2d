using System;
using Core;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: does Unity's part for the first scene, "1_Start", runs its frames and prints the engine log.
public static class Program
{
    public static void Main()
    {
        // every request of the game goes to the local stand-in of the outside servers
        Environment.SetEnvironmentVariable(WWW.RedirectSetting, Services.StandInServer.Start());
        SceneManager.BuildList.AddRange(StartScene.BuildList);
        Engine.SceneBuilders["1_Start"] = StartScene.Build;
        Engine.Open("1_Start");
        Engine.Frame(50);

        GameController game = UnityEngine.Object.FindObjectOfType<GameController>();
        Debug.Log("Scene " + SceneManager.GetActiveScene().name + ", language " + game.LangPrefix + ", weather " + game.WeatherPath
            + ", city " + game.City + ", first start " + PlayerPrefs.GetInt("FirstStartTime") + ", mood " + game.GirlMood);
        Engine.Broadcast("OnApplicationQuit");
    }
}
