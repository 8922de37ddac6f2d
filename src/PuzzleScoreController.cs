/*
 * Runs the timed puzzle levels. PressStart hides the start screen, starts the timer with the
 * current level time, builds the level and unpauses. LevelComplete pauses and stops the timer, and
 * two seconds later ShowStartMenu awards love, advances the level and shortens the time. A timeout
 * shows the game-over screen. Love is loaded at Start and saved through ControllerSaveLove on
 * every change.
 */
using UnityEngine;
using UnityEngine.UI;
using MiniGames;

public class PuzzleScoreController : MonoBehaviour
{
    [SerializeField]
    private GameTimer gameTimer;
    [SerializeField]
    private PictureController pictureController;

    [SerializeField]
    private Text addLoveIndicatorGame;
    [SerializeField]
    private Text addLoveIndicator;
    [SerializeField]
    private Text levelIndicator;

    [SerializeField]
    private GameObject startUi;
    [SerializeField]
    private GameObject gameOverUi;

    [SerializeField]
    private int levelTime = 30;
    [SerializeField]
    private int levelTimeStep = 3;
    /// <summary>
    /// Starts true, so pieces cannot be picked up until PressStart.
    /// </summary>
    public bool Paused = true;
    private int level = 1;
    private int addLove;
    private int currentAddLoveScore;

    private int AddLove
    {
        get { return addLove; }
        set
        {
            addLove = value;
            ControllerSaveLove.SaveLove(addLove);
            addLoveIndicatorGame.text = addLove.ToString();
        }
    }

    private void Start()
    {
        gameTimer.OnTimeOut += OnTimeOut;
        AddLove = ControllerSaveLove.GetLove();
    }

    private void OnDestroy()
    {
        gameTimer.OnTimeOut -= OnTimeOut;
    }

    public void LevelComplete()
    {
        Paused = true;
        gameTimer.IsWork = false;

        Invoke("ShowStartMenu", 2);
    }

    private void ShowStartMenu()
    {
        // Awards love equal to the finished level, for example +3 after level 3. The level time
        // then drops by levelTimeStep while it is above the step: with the defaults it goes 30, 27
        // … 3 and then stays at 3.
        AddLove = AddLove + level;
        startUi.SetActive(true);
        addLoveIndicator.transform.parent.gameObject.SetActive(true);
        addLoveIndicator.text = "+" + level.ToString();
        level++;
        levelIndicator.text = level.ToString();
        if (levelTime > levelTimeStep)
        {
            levelTime = levelTime - levelTimeStep;
        }
    }

    public void PressStart()
    {
        startUi.SetActive(false);
        gameTimer.StartTimer(levelTime);
        // Levels count from 1 here, so the generator receives a zero-based index.
        pictureController.GenerateLevel(level - 1);
        Paused = false;
    }

    private void OnTimeOut()
    {
        gameOverUi.SetActive(true);
        Paused = true;
    }
}
