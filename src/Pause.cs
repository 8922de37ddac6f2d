/*
 * Pause and help controls for a mini-game scene. The first run of each scene is tracked by a
 * "MGStarted" plus scene-name key; on that run it opens help and, if paused is set, freezes time
 * until help is closed. Press toggles the pause window unless a win or lose window is showing,
 * freezing time only when paused is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Pause : MonoBehaviour
{
    [SerializeField] private GameObject windowPause;
    [SerializeField] private GameObject windowHelp;
    [SerializeField] private GameObject windowWin;
    [SerializeField] private GameObject windowLose;
    [SerializeField] private bool paused = false;
    private bool firsStart = false;
    private string keyName = "MGStarted";

    private void Start()
    {
        if (!PlayerPrefs.HasKey(keyName + SceneManager.GetActiveScene().name))
        {
            if (paused)
                Time.timeScale = 0;
            windowHelp.SetActive(true);
            PlayerPrefs.SetInt(keyName + SceneManager.GetActiveScene().name, 1);
            firsStart = true;
        }
    }

    public void Press()
    {
        if (!windowWin.activeSelf && !windowLose.activeSelf)
        {
            windowPause.SetActive(!windowPause.activeSelf);

            if (paused)
                Time.timeScale = windowPause.activeSelf == true ? 0 : 1;
        }
    }

    public void PressRestart()
    {
        // Time.timeScale carries over across scene loads, so it is reset before reloading.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void PressCloseHelp()
    {
        if(firsStart)
        {
            Time.timeScale = 1;
            firsStart = false;
        }        
        windowHelp.SetActive(false);
    }
}
