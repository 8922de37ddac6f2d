/*
 * Runs timed levels of the smoke-clearing game. PressStart starts the GameTimer, turns on the
 * sword's collider and resets the score. When the timer's OnTimeOut event fires, the level is
 * passed if the score has reached levelScore, and otherwise the game over UI is shown. A passed
 * level adds the level number to the saved love total and shortens the next level's time.
 */
using MiniGames;
using UnityEngine;
using UnityEngine.UI;

public class HotScoreController : MonoBehaviour {
    [SerializeField] private Text scoreIndicator;
    [SerializeField] private SwoordHotSmoke swoordHotSmoke;
    [SerializeField] private GameTimer gameTimer;
    [SerializeField] private Text addLoveIndicatorGame;
    [SerializeField] private Text addLoveIndicator;
    [SerializeField] private Text levelIndicator;
    [SerializeField] private GameObject startUi;
    [SerializeField] private GameObject gameOverUi;
    [SerializeField] private int addLoveScore = 200;
    [SerializeField] private int levelTime = 30;
    [SerializeField] private int levelTimeStep = 3;
    [SerializeField] private int levelScore = 1000;

    private int addLove;
    private int currentAddLoveScore;
    private int level;
    private int score;

    /// <summary>
    /// Scoring objects add to this property, and each assignment redraws the "score/target" text.
    /// </summary>
    public int Score {
        get { return score; }
        set {
            score = value;
            scoreIndicator.text = score.ToString() + "/" + levelScore.ToString();
        }
    }

    /// <summary>
    /// Every assignment, including the first one in Start, saves the value and updates the display.
    /// </summary>
    private int AddLove {
        get { return addLove; }
        set {
            addLove = value;
            ControllerSaveLove.SaveLove(addLove);
            addLoveIndicatorGame.text = addLove.ToString();
        }
    }

    private void Start() {
        // The subscription is removed in OnDestroy, so the timer keeps no handler on a destroyed
        // controller.
        gameTimer.OnTimeOut += OnTimeOut;
        AddLove = ControllerSaveLove.GetLove();
    }

    private void OnDestroy() {
        gameTimer.OnTimeOut -= OnTimeOut;
    }

    private void LevelComplete() {
        AddLove += level;

        startUi.SetActive(true);
        addLoveIndicator.transform.parent.gameObject.SetActive(true);

        addLoveIndicator.text = "+" + level.ToString();
        swoordHotSmoke.On = false;
        levelIndicator.text = level.ToString();
        // The time drops by levelTimeStep only while it is larger than the step. With 30 and 3 it
        // goes 30, 27, … down to 3 and then stays at 3.
        if (levelTime > levelTimeStep) {
            levelTime -= levelTimeStep;
        }
    }

    public void PressStart() {
        startUi.SetActive(false);
        swoordHotSmoke.On = true;

        gameTimer.StartTimer(levelTime);

        Score = 0;

        // level starts at 0, so the first level played is 1. The love reward in LevelComplete uses
        // this updated number.
        level++;
    }

    private void OnTimeOut() {
        if (score >= levelScore) {
            LevelComplete();
        } else {
            gameOverUi.SetActive(true);
            swoordHotSmoke.On = false;
        }
    }
}
