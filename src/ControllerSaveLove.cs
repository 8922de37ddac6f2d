/*
 * Stores in PlayerPrefs the love points of the current girl in the selected room and the player's
 * gold, and keeps one component instance across scenes. Love is keyed by GirlName plus the
 * SelectedRoom string. When no GameController exists it falls back to the key AddLove. AddLove and
 * AddCoins notify DayQuestController first, so one must be in the scene. Gold is stored alongside
 * two derived check keys, and AddCoins verifies them before adding.
 */
using Core;
using System;
using UnityEngine;

public class ControllerSaveLove : MonoBehaviour {

    private void Start() {
        ControllerSaveLove[] objs = FindObjectsOfType<ControllerSaveLove>();
        // An instance that finds another ControllerSaveLove destroys its own object.
        if(objs.Length > 1) {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public static void SaveLove(int _value) {
        string saveString = "AddLove";
        GameController gameController = FindObjectOfType<GameController>();
        if (gameController != null) {
            saveString = gameController.GirlName + PlayerPrefs.GetString("SelectedRoom");
        }

        PlayerPrefs.SetInt(saveString, _value);

        if (gameController != null) {
            // Saving love also deletes this girl's Ban key.
            PlayerPrefs.DeleteKey(gameController.GirlName + "Ban");
        }
    }

    public static int GetLove() {
        string saveString = "AddLove";
        GameController gameController = FindObjectOfType<GameController>();
        if (gameController != null) {
            saveString = gameController.GirlName + PlayerPrefs.GetString("SelectedRoom");
        }

        // Returns 0 when nothing has been saved under the key.
        return PlayerPrefs.GetInt(saveString);
    }

    public static void AddLove(int _value) {
        DayQuestController dayQuestController = FindObjectOfType<DayQuestController>();
        dayQuestController.OnAddLove(_value);
        // For example, a saved 7 plus 3 stores 10 under the same key.
        SaveLove(GetLove() + _value);
    }

    public static void DeleteLove() {
        string saveString = "AddLove";
        GameController gameController = FindObjectOfType<GameController>();
        if (gameController != null) {
            saveString = gameController.GirlName + PlayerPrefs.GetString("SelectedRoom");
        }

        PlayerPrefs.DeleteKey(saveString);
    }

    public static void AddCoins(int _value) {
        DayQuestController dayQuestController = FindObjectOfType<DayQuestController>();
        dayQuestController.OnAddCoins(_value);

		int previousEarnGold = 0;
		float previousGoldForQualityExp = PlayerPrefs.GetInt("Gold");
		float goldBasedOnLastPlaceObtained = (PlayerPrefs.GetInt("LastPlaceId") - 1861f) / 12f;
		float goldBasedOnCurrentPlaceId = (PlayerPrefs.GetInt("CurrentPlaceId") - 1961f) / 14f;
		// Gold must agree with both check keys. For example, Gold 10 matches only LastPlaceId
		// 10×12+1861 = 1981 and CurrentPlaceId 10×14+1961 = 2101. On any mismatch, including a
		// first run where all three keys default to 0, the earlier gold counts as 0.
		if (Mathf.Abs(previousGoldForQualityExp - goldBasedOnLastPlaceObtained) > 0.001f || Mathf.Abs(previousGoldForQualityExp - goldBasedOnCurrentPlaceId) > 0.001f) {
            Debug.LogWarning("Gold was chitering. On ControllerSaveLove " +
                "Info: Username: UserName\n Time: " + DateTime.Now + " Gold = -; PrefsGold = " +
                PlayerPrefs.GetInt("Gold") + "; LastPlaceId = " + PlayerPrefs.GetInt("LastPlaceId") +
                "; CurrentPlaceId = " + PlayerPrefs.GetInt("CurrentPlaceId"));
		}
		else {
			previousEarnGold = (PlayerPrefs.GetInt("LastPlaceId") - 1861) / 12;
		}

        int currentEarnGold = 0;
        // A Work value above 2 earns nothing. Otherwise, for example, _value 10 with Work 1.5
        // earns 15, and the cast drops any fraction.
        if (PlayerPrefs.GetFloat("Work") > 2) {
            Debug.LogWarning("Work was chitering!");
        } else {
            currentEarnGold = (int)(_value * PlayerPrefs.GetFloat("Work"));
        }

		// All three keys are rewritten together from one total, so the next check passes.
		PlayerPrefs.SetInt("Gold", previousEarnGold + currentEarnGold);
		PlayerPrefs.SetInt("LastPlaceId", (previousEarnGold + currentEarnGold) * 12 + 1861);
        PlayerPrefs.SetInt("CurrentPlaceId", (previousEarnGold + currentEarnGold) * 14 + 1961);
    }
}
