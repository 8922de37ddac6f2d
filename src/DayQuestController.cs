/*
 * Tracks a small set of daily quests, each with a target count, a required mini-game and a reward,
 * and keeps their progress in PlayerPrefs under keys made of GirlName, the quest's ThisName and a
 * suffix. SetUpQuests rebuilds every quest on start and whenever the rooms scene loads: it keeps
 * progress made on the same day and draws new parameters once the stamp from Today changes. Game
 * code reports progress through OnAddCoins, OnAddMood, OnAddLove and OnBuyFood. The player then
 * claims per-quest rewards and, once every quest is complete, a main reward. The presence of a
 * "TutorialCompleted" key decides whether parameters come from dayQuestsParams or from
 * tutorialQuestsParams.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Core;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class DayQuestController : MonoBehaviour
{
    [SerializeField] private Canvas canvas;
    [SerializeField] private GameObject window;
    [SerializeField] private DayQuestParams[] dayQuestsParams;
    [SerializeField] private DayQuest[] dayQuests;
    /// <summary>
    /// Coins paid by PressTakeRewardMain, 200 unless changed in the inspector.
    /// </summary>
    [SerializeField] private int mainReward = 200;
    private GameController gameController;
    [SerializeField] GameObject rewardCupPrefab;
    [SerializeField] Transform indicatorPositionScore;
    [SerializeField] Transform indicatorPositionMood;
    [SerializeField] DayQuest mainQuest;

    [SerializeField]
    private DayQuestParams[] tutorialQuestsParams;

    /// <summary>
    /// Lets the cup on ButtonShowDayQuest appear. It is false while the quest window is open and in
    /// every scene other than "2_Rooms".
    /// </summary>
    private bool cupRewardOn = true;
    public event Action OnCloseWindow;
    public event Action OnTakeRewardFood;

    /// <summary>
    /// Keeps a single persistent instance across scene loads. It hooks mood changes and scene
    /// loads, then builds the quests, so gameController must be assigned before SetUpQuests runs.
    /// </summary>
    void Start()
    {
        GameObject toDestr = GameObject.Find("CanvasDayQuest");
            if (toDestr != null && toDestr != this.gameObject)
            {
                Destroy(this.gameObject);
            }
        DontDestroyOnLoad(this);
        gameController = FindObjectOfType<GameController>();
        gameController.OnAddMood += OnAddMood;
        foreach (DayQuest dayQuest in dayQuests) { dayQuest.GameController = gameController; }
        
       
        SceneManager.sceneLoaded += OnSceneLoaded;

        SetUpQuests();
    }
    private void SetUpQuests()
    {
        Debug.Log (name + " SetUpQuests()");
        int index = 0;
        foreach (DayQuest dayQuest in dayQuests)
        {
            int paramIndex = 0;
            // A missing key leaves paramIndex at 0, the first parameter entry.
            if (PlayerPrefs.HasKey(gameController.GirlName + dayQuest.ThisName + "ParamIndex"))
                paramIndex = PlayerPrefs.GetInt(gameController.GirlName + dayQuest.ThisName + "ParamIndex");
            // Count must come from the stored parameters before it is compared with the saved
            // CurrentCount below.
            dayQuest.Count = (PlayerPrefs.HasKey("TutorialCompleted")) ? dayQuestsParams[paramIndex].Count : tutorialQuestsParams[paramIndex].Count;
            dayQuest.CurrentCount = PlayerPrefs.GetInt(gameController.GirlName + dayQuest.ThisName + "CurrentCount");
                // A finished quest keeps its parameters only while its DayCompleted equals Today.
                // Otherwise its keys are wiped, new parameters are loaded, and its reward buttons
                // and the main reward button are hidden.
                if (dayQuest.CurrentCount == dayQuest.Count)
                    if (dayQuest.DayCompleted == Today)
                    {
                        if (PlayerPrefs.HasKey("TutorialCompleted"))
                        paramIndex = PlayerPrefs.GetInt(gameController.GirlName + dayQuest.ThisName + "ParamIndex");
                        LoadQuest(dayQuest, paramIndex);
                        bool isRewardTaken = (PlayerPrefs.GetInt(gameController.GirlName + dayQuest.ThisName + "IsRewardTaken")==1);
                        // The reward button shows only while the reward for today is unclaimed.
                        dayQuest.ButtonReward.gameObject.SetActive(!isRewardTaken);
                    }
                    else
                    {
                        PlayerPrefs.DeleteKey(gameController.GirlName + dayQuest.ThisName + "IsRewardTaken");
                        PlayerPrefs.DeleteKey(gameController.GirlName + dayQuest.ThisName + "ParamIndex");
                        PlayerPrefs.DeleteKey(gameController.GirlName + dayQuest.ThisName + "DayCompleted");
                        if (PlayerPrefs.HasKey("TutorialCompleted"))
                        paramIndex = GetDayQuestParams(dayQuest.DayQuestTask); ;
                        LoadQuest(dayQuest, paramIndex);
                        dayQuest.CurrentCount = 0;
                        dayQuest.ButtonReward.gameObject.SetActive(false);
                        mainQuest.ButtonReward.gameObject.SetActive(false);

                    }
                else
                    if (PlayerPrefs.GetInt(gameController.GirlName + dayQuest.ThisName + "ParamIndex") == 0)
                {
                    paramIndex = GetDayQuestParams(dayQuest.DayQuestTask);
                    if (PlayerPrefs.HasKey("TutorialCompleted"))
                        paramIndex = index;

                    LoadQuest(dayQuest, index);
                }
                else
                {
                    if (PlayerPrefs.HasKey("TutorialCompleted"))
                        paramIndex = index;

                    // An unfinished quest with a stored nonzero index restores its saved progress
                    // after loading. Once the tutorial is done, its position in dayQuests is used
                    // as the index instead.
                    LoadQuest(dayQuest, paramIndex);
                    dayQuest.CurrentCount = PlayerPrefs.GetInt(gameController.GirlName + dayQuest.ThisName + "CurrentCount");
                }
            index++;
        }
        SetMainCupReward();
    }
    /// <summary>
    /// Counts quests completed today whose reward is still unclaimed. The cup badge shows only if
    /// that count is above zero and cupRewardOn is set. Nothing happens when the current scene has
    /// no ButtonShowDayQuest.
    /// </summary>
    public void SetMainCupReward()
    {
        Debug.Log (name + " SetMainCupReward()");
        int count = 0;
        foreach (DayQuest dayQuest in dayQuests)
        {
            if (dayQuest.IsCompleted)
                if (dayQuest.DayCompleted == Today)
                {
                    bool isRewardTaken = (PlayerPrefs.GetInt(gameController.GirlName + dayQuest.ThisName + "IsRewardTaken")==1);
                    if (!isRewardTaken)
                        count++;
                }
        }
        var buttonShowDayQuest = FindObjectOfType<ButtonShowDayQuest>();
        if (buttonShowDayQuest != null)
        {
            buttonShowDayQuest.CupReward.SetActive(count > 0 && cupRewardOn);
        }
    }
    /// <summary>
    /// Applies one parameter entry to a quest and saves its index. Each image list is switched so
    /// only the image at the enum's ordinal is active; for example, a task with value 2 leaves only
    /// ImagesTask[2] visible. The reward button is hidden, and the quest refreshes its own
    /// completed mark.
    /// </summary>
    public void LoadQuest(DayQuest _dayQuest, int _paramIndex)
    {
        _dayQuest.ParamIndex = _paramIndex;
        DayQuestParams dayQuestParams = (PlayerPrefs.HasKey("TutorialCompleted")) ? dayQuestsParams[_dayQuest.ParamIndex] : tutorialQuestsParams[_dayQuest.ParamIndex];
        Debug.Log (name + " LoadQuest(_paramIndex = " + _paramIndex + ")");
        PlayerPrefs.SetInt(gameController.GirlName + _dayQuest.ThisName + "ParamIndex", _dayQuest.ParamIndex);
        _dayQuest.DayQuestTask = dayQuestParams.DayQuestTask;
        for (int i = 0; i < _dayQuest.ImagesTask.Length; i++)
        {
            _dayQuest.ImagesTask[i].gameObject.SetActive((int)_dayQuest.DayQuestTask == i);
        }

        _dayQuest.DayQuestGame = dayQuestParams.DayQuestGame;
        for (int i = 0; i < _dayQuest.ImagesGame.Length; i++)
        {
            _dayQuest.ImagesGame[i].gameObject.SetActive((int)_dayQuest.DayQuestGame == i);
        }

        _dayQuest.Count = dayQuestParams.Count;
        _dayQuest.ButtonReward.gameObject.SetActive(false);
        _dayQuest.SetComletedMarkAndCup();
    }

    /// <summary>
    /// Unsubscribes from the static sceneLoaded event and the GameController event, so a destroyed
    /// instance is not called back.
    /// </summary>
    void OnDestroy()
    {
        gameController.OnAddMood -= OnAddMood;
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// Loading "1_Start" destroys this object. "2_Rooms" rebinds the canvas to the new main camera
    /// and rebuilds the quests. Any other scene only hides the cup badge.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Debug.Log (name + " OnSceneLoaded(" + scene.name + ")");
        if (scene.name == "1_Start")
            Destroy(this.gameObject);               

        if (scene.name == "2_Rooms")
        {
            canvas.worldCamera = Camera.main;
            SetUpQuests();
            cupRewardOn = true;
            SetMainCupReward();
        }
        else
        {
            cupRewardOn = false;
            SetMainCupReward();
        }
    }

    /// <summary>
    /// Score quests count coins only if their game matches the name stored under "LastMiniGame", or
    /// if their game is Any.
    /// </summary>
    public void OnAddCoins(int _value)
    {
        Debug.Log (name + " OnAddCoins(" + _value + ")");
        foreach (DayQuest dayQuest in dayQuests)
        {
            if(dayQuest.DayQuestTask == DayQuestTask.Score)
                if (dayQuest.DayQuestGame.ToString() == PlayerPrefs.GetString("LastMiniGame") || dayQuest.DayQuestGame==DayQuestGame.Any)
            {
                    // CheckComplete receives the new total before CurrentCount is updated, so
                    // while it runs CurrentCount still holds the previous value.
                    dayQuest.CheckComplete(dayQuest.CurrentCount + _value);
                    dayQuest.CurrentCount += _value;
            }
        }
    }
    private void OnAddMood(float _value)
    {
        Debug.Log (name + " OnAddMood(" + _value + ")");
        foreach (DayQuest dayQuest in dayQuests)
        {
            if (dayQuest.DayQuestTask == DayQuestTask.Mood)
            {
                // The float mood is truncated toward zero, so an increase of 2.7 counts as 2.
                dayQuest.CheckComplete(dayQuest.CurrentCount + (int)_value);
                dayQuest.CurrentCount += (int)_value;
            }
        }
    }
    public void OnAddLove(int _count)
    {
        Debug.Log (name + " OnAddLove(" + _count + ")");
        foreach (DayQuest dayQuest in dayQuests)
        {
            // Balloon quests have no Any case; they need an exact match with the last mini-game.
            if (dayQuest.DayQuestTask == DayQuestTask.Baloons)
                if (dayQuest.DayQuestGame.ToString() == PlayerPrefs.GetString("LastMiniGame"))
            {
                    dayQuest.CheckComplete(dayQuest.CurrentCount + _count);
                    dayQuest.CurrentCount += _count;
            }
        }
    }
    public void OnBuyFood()
    {
        Debug.Log (name + " OnBuyFood()");
        foreach (DayQuest dayQuest in dayQuests)
        {
            if (dayQuest.DayQuestTask == DayQuestTask.Food)
            {
                // Each purchase counts as one, whatever was bought.
                dayQuest.CheckComplete(dayQuest.CurrentCount + 1);
                dayQuest.CurrentCount += 1;
            }
        }

    }
    /// <summary>
    /// Hides the cup badge while the window is open and brings it back on close. It refreshes the
    /// main quest state each time and raises OnCloseWindow only when the window closes.
    /// </summary>
    public void ShowWindow(bool _value)
    {
        Debug.Log (name + " ShowWindow(" + _value + ")");
        window.SetActive(_value);
        cupRewardOn = !_value;
        SetMainCupReward();

        CheckMainComleted();
        if (_value == false)
            if (OnCloseWindow != null) OnCloseWindow();
    }
    /// <summary>
    /// _id indexes dayQuests. The reward is marked as taken before any payout, and payouts arrive
    /// 0.5 seconds later through coroutines. Score and Mood pay the target Count, Balloons pay
    /// Count times 5 mood (a Count of 4 gives 20), and Food pays the entry's Reward in coins and
    /// raises OnTakeRewardFood.
    /// </summary>
    public void PressTakeReward(int _id)
    {
        Debug.Log (name + " PressTakeReward(" + _id + ")");
        int reward = 0;
        PlayerPrefs.SetInt(gameController.GirlName + dayQuests[_id].ThisName + "IsRewardTaken", 1);
        Vector3 position = Vector3.zero;
            // The same TutorialCompleted check as in LoadQuest, so the reward matches the entry
            // the quest was loaded from.
            DayQuestParams dayQuestParams = (PlayerPrefs.HasKey("TutorialCompleted")) ? dayQuestsParams[dayQuests[_id].ParamIndex] : tutorialQuestsParams[dayQuests[_id].ParamIndex];
        if (dayQuests[_id].DayQuestTask == DayQuestTask.Score)
        {
            reward = dayQuestParams.Count;
            position = indicatorPositionScore.position;
            StartCoroutine(AddRewardCoins(0.5f, reward));
        }

        if (dayQuests[_id].DayQuestTask == DayQuestTask.Baloons)
        {
            reward = dayQuestParams.Count * 5;
            position = indicatorPositionMood.position;
            StartCoroutine(AddRewardMood(0.5f, reward));
        }

        if (dayQuests[_id].DayQuestTask == DayQuestTask.Mood)
        {
            reward = dayQuestParams.Count;
            position = indicatorPositionMood.position;
            StartCoroutine(AddRewardMood(0.5f, reward));
        }
       
        if (dayQuests[_id].DayQuestTask == DayQuestTask.Food)
        {
            reward = dayQuestParams.Reward;
            position = indicatorPositionScore.position;
            StartCoroutine(AddRewardCoins(0.5f, reward));
            if (OnTakeRewardFood != null) OnTakeRewardFood();
        }
            
        dayQuests[_id].ButtonReward.gameObject.SetActive(false);
        // A cup is spawned at the button and parented to this persistent object, and MoveToPoint
        // flies it toward the coin or mood indicator. For a task not listed above, it flies toward
        // Vector3.zero.
        GameObject rewardCup = Instantiate(rewardCupPrefab, dayQuests[_id].ButtonReward.transform.position, Quaternion.identity);
        rewardCup.transform.SetParent(transform);
        rewardCup.GetComponent<MoveToPoint>().StartPosition = dayQuests[_id].ButtonReward.transform.position;
        rewardCup.GetComponent<MoveToPoint>().FinishPosition = position;
        SetMainCupReward();

    }
    /// <summary>
    /// Purchaser is looked up only when the delay ends, so the one present at that moment receives
    /// the gold.
    /// </summary>
    IEnumerator AddRewardCoins(float _time, int _reward)
    {
        yield return new WaitForSeconds(_time);
        Debug.Log (name + " AddRewardCoins(" + _time + ", " + _reward + ")");
        Purchaser _purchaser = FindObjectOfType<Purchaser>();
        _purchaser.Gold += _reward;
    }
    IEnumerator AddRewardMood(float _time, int _reward)
    {
        yield return new WaitForSeconds(_time);
        Debug.Log (name + " AddRewardMood(" + _time + ", " + _reward + ")");
        gameController.GirlMood += _reward;
    }

    /// <summary>
    /// Food quests always use entry 0. Other tasks draw random indices until an entry with the
    /// requested task turns up, so dayQuestsParams must contain at least one entry for that task.
    /// </summary>
    public int GetDayQuestParams(DayQuestTask _dayQuestTask)
    {
        if (_dayQuestTask == DayQuestTask.Food)
            return 0;
        bool completed = false;
        int index = 0;
        while (!completed)
        {
            int i = Random.Range(0, dayQuestsParams.Length);
            if (dayQuestsParams[i].DayQuestTask == _dayQuestTask)
            {
                completed = true;
                index = i;
            }
        }
        Debug.Log (name + " GetDayQuestParams(" + index + ")");
        return index;
    }
    /// <summary>
    /// When every quest is complete, the main quest shows its completed mark. Its reward button
    /// appears unless the stored DayRewardTaken equals Today; if it does, the counter's parent is
    /// hidden instead. Otherwise the main quest is reset to its uncompleted look.
    /// </summary>
    void CheckMainComleted()
    {
        Debug.Log (name + " CheckMainComleted()");
        if (CompletedQuestsCount == dayQuests.Length)
        {
            mainQuest.Completed.SetActive(true);

            if (PlayerPrefs.GetInt(gameController.GirlName + mainQuest.ThisName + "DayRewardTaken") != Today)
            {
                mainQuest.ButtonReward.gameObject.SetActive(true);
            }
            else
            {
                mainQuest.CountIndicator.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            mainQuest.Completed.SetActive(false);
            mainQuest.ButtonReward.gameObject.SetActive(false);
            mainQuest.CountIndicator.transform.parent.gameObject.SetActive(true);
        }
    }
    public void PressTakeRewardMain()
    {
        Debug.Log (name + " PressTakeRewardMain()");
        // Storing Today keeps CheckMainComleted from showing the main reward button again until
        // the day stamp changes.
        PlayerPrefs.SetInt(gameController.GirlName + mainQuest.ThisName + "DayRewardTaken", Today);
        mainQuest.ButtonReward.gameObject.SetActive(false);
        mainQuest.CountIndicator.transform.parent.gameObject.SetActive(false);
        StartCoroutine(AddRewardCoins(0.5f, mainReward));
        GameObject rewardCup = Instantiate(rewardCupPrefab, mainQuest.ButtonReward.transform.position, Quaternion.identity);
        rewardCup.transform.SetParent(transform);
        rewardCup.GetComponent<MoveToPoint>().StartPosition = mainQuest.ButtonReward.transform.position;
        rewardCup.GetComponent<MoveToPoint>().FinishPosition = indicatorPositionScore.position;
    }
    /// <summary>
    /// Counts dayQuests whose IsCompleted is set, and logs the result on every read.
    /// </summary>
    private int CompletedQuestsCount
    {
        get
        {
            int count = 0;
            foreach (DayQuest dayQuest in dayQuests)
            {
                if (dayQuest.IsCompleted)
                    count++;
            }
            Debug.Log("CompletedCount " + count);
            return count;
        }
    }
    /// <summary>
    /// Builds a day stamp as month times 31 plus the day of the month. For example, March 5 gives
    /// 3*31+5 = 98. Stored stamps are compared only for equality with this value.
    /// </summary>
    private int Today
    {
        get
        {
            System.DateTime date = DateTime.Now;
            return date.Month * 31 + DateTime.Now.Day;
        }
    }
    /// <summary>
    /// Resets every quest and the main quest: it clears completion flags and saved keys, draws
    /// fresh parameters with reset progress, and then calls SetUpQuests so display and state are
    /// rebuilt from the new PlayerPrefs values.
    /// </summary>
    public void TutorialCompleted()
    {
        foreach (DayQuest dayQuest in dayQuests)
        {
            dayQuest.IsCompleted = false;
            PlayerPrefs.DeleteKey(gameController.GirlName + dayQuest.ThisName + "IsRewardTaken");
            PlayerPrefs.DeleteKey(gameController.GirlName + dayQuest.ThisName + "ParamIndex");
            PlayerPrefs.DeleteKey(gameController.GirlName + dayQuest.ThisName + "DayCompleted");
            int index = GetDayQuestParams(dayQuest.DayQuestTask);
            LoadQuest(dayQuest, index);
            dayQuest.CurrentCount = 0;
            dayQuest.ButtonReward.gameObject.SetActive(true);
            mainQuest.ButtonReward.gameObject.SetActive(true);

        }
        PlayerPrefs.DeleteKey(gameController.GirlName + mainQuest.ThisName + "IsRewardTaken");
        PlayerPrefs.DeleteKey(gameController.GirlName + mainQuest.ThisName + "ParamIndex");
        PlayerPrefs.DeleteKey(gameController.GirlName + mainQuest.ThisName + "DayCompleted");
        PlayerPrefs.DeleteKey(gameController.GirlName + mainQuest.ThisName + "DayRewardTaken");
        mainQuest.IsCompleted = false;
        SetUpQuests();
    }
}
