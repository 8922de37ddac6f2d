/*
 * Describes a daily quest whose progress and completion day are stored in PlayerPrefs under
 * GirlName plus the quest's ThisName. A completion day is stamped as Month * 31 + Day, so March 5
 * becomes 98, and a quest counts as done today only while that stamp matches today's.
 * CheckComplete stamps the day and reopens the reward. The CurrentCount setter redraws the
 * counter, the completed mark and the reward button.
 */
using System;
using Core;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class DayQuestParams
{
    public DayQuestTask DayQuestTask;
    public DayQuestGame DayQuestGame = DayQuestGame.Racing;
    public int Count = 1;
    public int Reward = 10;
}

[Serializable]
public class DayQuest
{
    public string ThisName = "DQ1";
    public int ParamIndex;
    public DayQuestTask DayQuestTask;
    public DayQuestGame DayQuestGame = DayQuestGame.Racing;
    public int CurrentCount
    {
        get
        {
            return PlayerPrefs.GetInt(GameController.GirlName + ThisName + "CurrentCount");
        }
        set
        {
            // Progress is clamped to 0..Count before saving. This setter also needs an object
            // named CanvasDayQuest with a DayQuestController in the scene.
            int clampedCount = Mathf.Clamp(value, 0, Count);
            PlayerPrefs.SetInt(GameController.GirlName + ThisName + "CurrentCount", clampedCount);
            CurrentCountIndicator.text = clampedCount.ToString();
            SetComletedMarkAndCup();
            GameObject.Find("CanvasDayQuest").GetComponent<DayQuestController>().SetMainCupReward();
        }
    }

    public int count = 1;
    public int Count
    {
        get
        {
            return count;
        }

        set
        {
            count = value;
            CountIndicator.text = "/" + count;
        }
    }
    public Image[] ImagesTask;
    public Image[] ImagesGame;
    public Text CountIndicator;
    public Text CurrentCountIndicator;
    public GameObject Completed;
    public int DayCompleted
    {
        get
        {
            // Returns -1 until the target count is reached, and the saved day stamp after that.
            if (CurrentCount == Count)
            {
                return PlayerPrefs.GetInt(GameController.GirlName + ThisName + "DayCompleted");
            }
            else
            {
                return -1;
            }
        }
    }
    public Button ButtonReward;

    [HideInInspector]
    public GameController GameController;
    public bool IsCompleted;

    public void SetComletedMarkAndCup()
    {
        Debug.Log(ThisName + "SetComletedMarkAndCup()");
        if (CurrentCount == Count)
        {
            // IsCompleted changes only when the count is met; otherwise the mark keeps showing its
            // previous value.
            IsCompleted = (PlayerPrefs.GetInt(GameController.GirlName + ThisName + "DayCompleted") == (DateTime.Now.Month * 31 + DateTime.Now.Day));
            if (PlayerPrefs.GetInt(GameController.GirlName + ThisName + "IsRewardTaken") == 0)
            {
                if (PlayerPrefs.GetInt(GameController.GirlName + ThisName + "DayCompleted") == (DateTime.Now.Month * 31 + DateTime.Now.Day))
                {
                    ButtonReward.gameObject.SetActive(true);
                }
            }
        }
        Completed.SetActive(IsCompleted);
    }

    public void CheckComplete(int _currentCount)
    {
        if (_currentCount >= Count)
        {
            // Stamping only once per day stops a second completion on the same day from resetting
            // IsRewardTaken and offering the reward again.
            if (PlayerPrefs.GetInt(GameController.GirlName + ThisName + "DayCompleted") != (DateTime.Now.Month * 31 + DateTime.Now.Day))
            {
                PlayerPrefs.SetInt(GameController.GirlName + ThisName + "DayCompleted", (DateTime.Now.Month * 31 + DateTime.Now.Day));
                Debug.LogWarning("Qoest " + ThisName + " completed! DayCompleted " + (DateTime.Now.Month * 31 + DateTime.Now.Day));
                PlayerPrefs.SetInt(GameController.GirlName + ThisName + "IsRewardTaken", 0);
            }
        }
    }
}
