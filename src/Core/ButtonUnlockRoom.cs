/*
 * Drives the unlock button for the selected room. On each enable, UpdateState finds the room's
 * entry, shows its coin price for the current girl and decides whether the button is clickable.
 * Pressing hands the price and bundle name to Purchaser. When the matching product plus girl name
 * is reported as bought, Unlock refreshes the state, hides the parent, spawns the door effect,
 * shows the heart and raises the girl's mood.
 */
using UnityEngine;
using System;

namespace Core {
    public class ButtonUnlockRoom : MonoBehaviour {
        [SerializeField] private Purchaser purchaser;
        [SerializeField] private string productId;
        [SerializeField] private Sprite[] sprites;

        [SerializeField] private GameObject price;
        [SerializeField] private GameObject unlock;
        [SerializeField] private GameObject unlocked;
        [SerializeField] private GameObject doorOpenEffectPrefab;
        [SerializeField] private GameObject heart;

        [SerializeField] private int moodForOpenRoom = 100;
        private string roomName = string.Empty;
        private GameController gameController;
        private int priceCoins;

        private void Awake() {
            gameController = FindObjectOfType<GameController>();
            // Subscribed in Awake and removed in OnDestroy, so purchases are handled even while
            // this object is disabled.
            purchaser.OnPurchase += OnPurchase;
        }

        private void OnEnable() {
            UpdateState();
        }

        private void OnDestroy() {
            purchaser.OnPurchase -= OnPurchase; 
        }

        public void SetSprite() {
            // GirlName is parsed as an index. A name of "1" picks sprites[1], and a non-numeric
            // name makes Convert.ToInt32 throw.
            GetComponent<UnityEngine.UI.Image>().sprite = sprites[Convert.ToInt32(gameController.GirlName)];
        }


        private void OnPurchase(string producName) {
            if (producName == productId + gameController.GirlName) {
                Unlock();
            }
        }

        private void Unlock() {
            // Reruns UpdateState so the price and unlocked markers flip before the parent is
            // hidden.
            OnEnable();
            this.transform.parent.gameObject.SetActive(false);
            
            Instantiate(doorOpenEffectPrefab);
            heart.SetActive(true);
            // Adds moodForOpenRoom, 100 by default, to the girl's mood.
            gameController.GirlMood += moodForOpenRoom;
        }

        public void Press() {
            purchaser.SetPrice(priceCoins);
            purchaser.BuyUnlockRoom(roomName);
        }

        public void UpdateState() {
            bool hideRoom = false;
            gameController = FindObjectOfType<GameController>();
            // If no entry matches SelectedRoom, roomName, priceCoins and productId keep their
            // previous values.
            foreach (RoomPropetries roomPropetries in gameController.roomPropetries) {
                if (roomPropetries.RoomName == PlayerPrefs.GetString("SelectedRoom")) {
                    roomName = roomPropetries.BundleName;
                    priceCoins = roomPropetries.Price[Convert.ToInt32(gameController.GirlName)];
                    price.GetComponentInChildren<UnityEngine.UI.Text>(true).text = priceCoins.ToString();
                    // Overwritten from the room's button prefab, so the serialized productId
                    // matters only when no room matches.
                    productId = roomPropetries.buttonPrefab.GetComponent<ButtonRoom>().productId;


                    float timeGoodMoodForOpen = roomPropetries.TimeGoodMoodForOpen[Convert.ToInt32(gameController.GirlName)];
                    // The button stays unclickable until that many hours have passed since the
                    // saved SuperMoodTime, or indefinitely while no time is saved. Both sides are
                    // seconds since 1970 UTC, so 24 hours needs 86400 seconds to have elapsed.
                    if (timeGoodMoodForOpen > 0) {
                        string timeGoodMoodSaveString = gameController.GirlName + "SuperMoodTime";
                        if (PlayerPrefs.HasKey(timeGoodMoodSaveString)) {
                            TimeSpan timeSpan = DateTime.UtcNow - new DateTime(1970, 1, 1);
                            hideRoom = ((int)timeSpan.TotalSeconds - PlayerPrefs.GetInt(timeGoodMoodSaveString)) < (timeGoodMoodForOpen * (60 * 60));
                        } else {
                            hideRoom = true;
                        }
                    }
                }
            }

            // Ownership is the presence of the same key that OnPurchase matches against.
            bool roomUnlocked = PlayerPrefs.HasKey(productId + gameController.GirlName);
            price.SetActive(!roomUnlocked); // показывать если ещё нет купленной комнаты
            unlock.SetActive(!roomUnlocked); // показывать если ещё нет купленной комнаты
            unlocked.SetActive(roomUnlocked); // показывать если я уже получил купленную комнату

            // Clickable only when the room is not owned and not held back by the mood timer.
            GetComponent<UnityEngine.UI.Button>().interactable = !roomUnlocked && !hideRoom;
        }
    }
}
