using System.Collections.Generic;
using Core;
using UnityEngine;

// The day schedule screen: one room button an entry of her day walk.
public class RegimeScroll : MonoBehaviour {
    [SerializeField] private Transform content;
    public List<GameObject> buttons = new List<GameObject>();

    private GirlRegime[] Entries {
        get {
            GameController gameController = FindObjectOfType<GameController>();
            return gameController.regimes[gameController.CurrentRegime].regimes[System.Convert.ToInt32(gameController.GirlName)].girlsRegimes;
        }
    }

    private void Start() {
        GameController gameController = FindObjectOfType<GameController>();
        RegimeConfigurator regimeConfigurator = gameController.GetComponent<RegimeConfigurator>();
        GirlRegime[] entries = Entries;
        for (int i = 0; i < entries.Length; i++) {
            foreach (RoomPropetries room in gameController.roomPropetries) {
                if (room.RoomName != entries[i].RoomName) {
                    continue;
                }
                // the copy comes inactive: it shows its sprite on enable, once it has its hours
                room.buttonPrefab.SetActive(false);
                GameObject button = Instantiate(room.buttonPrefab, content);
                room.buttonPrefab.SetActive(true);
                ButtonRoom buttonRoom = button.GetComponent<ButtonRoom>();
                buttonRoom.TimeIn = entries[i].Hour;
                buttonRoom.TimeOut = FindTimeOut(entries[i].Hour);
                buttonRoom.NumberInRegime = i;
                buttonRoom.NumberInScroll = buttons.Count;
                buttonRoom.NumberZona = regimeConfigurator.GetZonaNumber(entries[i].Hour);
                buttonRoom.TimeText.text = HourText(buttonRoom.TimeIn) + " - " + HourText(buttonRoom.TimeOut);
                buttons.Add(button);
                button.SetActive(true);
            }
        }
    }

    // The end hour of the entry that starts at timeIn: the start of the next one, or midnight.
    public float FindTimeOut(float timeIn) {
        GirlRegime[] entries = Entries;
        for (int i = 0; i < entries.Length - 1; i++) {
            if (entries[i].Hour == timeIn) {
                return entries[i + 1].Hour;
            }
        }
        return 24f;
    }

    private static string HourText(float hour) {
        return ((int)hour).ToString("00") + ":" + ((int)(hour % 1 * 60)).ToString("00");
    }
}
