/*
 * Spawns falling papers while a round is running and keeps the score. It turns score into gold and
 * ends a level after each addLoveScore points. Gold is kept in PlayerPrefs with two values derived
 * from it. LevelComplete stops spawning, removes all papers, moves the folders and shows the start
 * UI with the reward. PressStart begins the next round.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaperGenerator : MonoBehaviour
{
    [SerializeField]
    private GameObject[] paperPrefs;
    [SerializeField]
    private float maxInterval = 10f;
    [SerializeField]
    private int addLoveScore = 200;
    [SerializeField]
    private FolderPositionChanger folderPositionChanger;
    [SerializeField]
    private float maxSpeed = 220f;
    [SerializeField]
    private Text scoreText;

    [SerializeField]
    private GameObject startUi;
    [SerializeField]
    private GameObject gameUi;
    [SerializeField]
    private GameObject gameOverUi;

    [SerializeField]
    private Text goldIndicator;
    [SerializeField]
    private Text goldIndicatorGameOver;
    [SerializeField]
    private Text goldIndicatorStart;
    [SerializeField]
    private Text levelIndicator;

    private int addGold;
    [SerializeField]
    private int addLoveGame;
    [SerializeField]
    private float currentAddLoveScore;

    public bool IsGameRunning;
    private Core.GameController gameController;
    public int Level = 1;
    public int Score
    {
        get { return score; }
        set
        {
            // Only the change in score is added, so the remainder carries over between levels.
            // With 200 per level and 10 per paper, the 21st paper brings it to 210, which passes
            // the check and leaves 10.
            currentAddLoveScore += value - score;
            if (currentAddLoveScore > addLoveScore)
            {
                currentAddLoveScore -= addLoveScore;
                var goldMultiplier = 1;
                if (gameController != null)
                {
                    goldMultiplier = (gameController.BoosterGoldTime <= 0) ? 1 : 2;
                }
                // The reward is the level number capped at 10, and doubled while the gold booster
                // time is positive. Level 3 gives 3 gold, or 6 with the booster.
                addGold += Mathf.Min(10 * goldMultiplier, Level * goldMultiplier);
                Gold += Mathf.Min(10 * goldMultiplier, Level * goldMultiplier);
                LevelComplete();
            }
            score = value;
            scoreText.text = score.ToString();
        }
    }

    int Gold
    {
        get { return gold; }
        set
        {
            gold = value;
            goldIndicator.text = gold.ToString();
            goldIndicatorGameOver.text = addGold.ToString();
            PlayerPrefs.SetInt("Gold", gold);
            // Both keys are rewritten with every gold change and are derived only from the gold
            // value.
            PlayerPrefs.SetInt("LastPlaceId", gold * 12 + 1861);
            PlayerPrefs.SetInt("CurrentPlaceId", gold * 14 + 1961);
        }
    }
    int gold;
    int score;

    public Rect Border = new Rect(550, 1100, -550, -1100);
    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.HasKey("Gold"))
        {
            Gold = PlayerPrefs.GetInt("Gold");
        }
        gameController = FindObjectOfType<Core.GameController>();
    }

    public void CreatePaper()
    {
        if (IsGameRunning)
        {
            Vector3 pos = new Vector3(Random.Range(-550, 500), 1200, 0);
            GameObject obj = Instantiate(paperPrefs[Random.Range(0, paperPrefs.Length)], pos, Quaternion.identity);
            obj.GetComponent<Paper>().ParerGenerator = this;
            obj.GetComponent<Paper>().MaxSpeed = maxSpeed + Level * 20;
            // Each spawn schedules the next one after a random delay, and the maximum delay
            // shrinks by 0.01 with every spawn. The chain stops once IsGameRunning is false.
            Invoke("CreatePaper", Random.Range(0f, maxInterval));
            maxInterval -= 0.01f;
        }
    }

    public void AddMistake()
    {
        ShowUI(gameOverUi);
        IsGameRunning = false;
    }

    private void ShowUI(GameObject ui)
    {
        startUi.SetActive(false);
        gameUi.SetActive(false);
        gameOverUi.SetActive(false);

        ui.SetActive(true);
    }

    public void PressStart()
    {
        ShowUI(gameUi);
        IsGameRunning = true;
        CreatePaper();
    }

    void LevelComplete()
    {
        // Cancels the pending CreatePaper call, so no paper spawns while the start UI is shown.
        CancelInvoke();
        ShowUI(startUi);
        var goldMultiplier = 1;
        if (gameController != null)
        {
            goldMultiplier = (gameController.BoosterGoldTime <= 0) ? 1 : 2;
        }
        goldIndicatorStart.text = Mathf.Min(10 * goldMultiplier, Level * goldMultiplier).ToString();
        Level++;
        levelIndicator.text = Level.ToString();
        goldIndicatorStart.transform.parent.gameObject.SetActive(true);

        IsGameRunning = false;
        folderPositionChanger.ChangePositions();

        Paper[] papers = FindObjectsOfType<Paper>();
        foreach (Paper paper in papers)
        {
            Destroy(paper.gameObject);
        }
    }
}
