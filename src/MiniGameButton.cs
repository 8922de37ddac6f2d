/*
 * Launches the mini-game scene for a room. An entry in roomAndGames is used when its Room matches
 * and its GirlName equals the controller's girl or is "all". Both entry points first store "true"
 * under keyName and save the chosen scene as LastMiniGame before loading it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable] public class RoomAndGame
{
    public string Room;
    public string Game;
    public string GirlName = "all";
}

public class MiniGameButton : MonoBehaviour {

    private Core.GameController gameController;
    [SerializeField] private RoomAndGame[] roomAndGames = null;
    [SerializeField] private string keyName = "MiniGame";
    [SerializeField] private string tutorialGame = "Duck"; 

    private void Start()
    {
        gameController = FindObjectOfType<Core.GameController>();
    }
    public void OnPress()
    {
        PlayerPrefs.SetString(keyName, "true");
        // Until the tutorial has been completed, the tutorial game is loaded whatever the current
        // room.
        if (PlayerPrefs.HasKey("TutorialCompleted"))
        {
            foreach (var room in roomAndGames)
            {
                bool isActiveGame = room.GirlName == gameController.GirlName || room.GirlName == "all";
                // The room comes from the controller's FolderName; if no entry matches, no scene
                // is loaded.
                if (gameController.FolderName == room.Room)
                {
                    if (isActiveGame)
                    {
                        PlayerPrefs.SetString("LastMiniGame", room.Game);
                        SceneManager.LoadScene(room.Game);
                    }
                }
            }
        }
        else
        {
            PlayerPrefs.SetString("LastMiniGame", tutorialGame);
            SceneManager.LoadScene(tutorialGame);
        }
    }

    /// <summary>
    /// Uses the same lookup as OnPress, but takes the room as an argument and skips the tutorial
    /// check.
    /// </summary>
    public void PressFromOtherRoom(string room)
    {
        PlayerPrefs.SetString(keyName, "true");
        foreach (var roomAndGame in roomAndGames)
        {
            bool isActiveGame = roomAndGame.GirlName == gameController.GirlName || roomAndGame.GirlName == "all";
            if (room == roomAndGame.Room)
            {
                if (isActiveGame)
                {
                    PlayerPrefs.SetString("LastMiniGame", roomAndGame.Game);
                    Debug.LogWarning("PlayerPrefs Save from othrer room LastMiniGame: " + roomAndGame.Game);
                    SceneManager.LoadScene(roomAndGame.Game);
                }
            }
        }
    }
}
