/*
 * Opens the daily quest window. While the TutorialCompleted key is absent, it first reports the
 * press to the Tutorial.
 */
using UnityEngine;

using Core;
using GameVanilla.Game.Common;
using GameVanilla.Game.UI;

public class ButtonShowDayQuest : MonoBehaviour {
    public GameObject CupReward;
    
    public void OnPress()
    {
        if (!PlayerPrefs.HasKey("TutorialCompleted"))
            FindObjectOfType<Tutorial>().PressDayQuest();

        DayQuestController dayQuestController = FindObjectOfType<DayQuestController>();
        dayQuestController.ShowWindow(true);
    }
}
