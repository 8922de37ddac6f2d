/*
 * Debug panel that every frame copies weather, location, GPS, sun times, booster timers and mood
 * into text fields. Its buttons refresh weather, clear cached bundles, reset saved settings or
 * grant gold and mood. Start looks up Location, GPS and GameController once, and Update needs all
 * three to exist.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Core
{
    public class WeatherFietdsTemp : MonoBehaviour
    {
        [SerializeField]
        private Text weatherText;
        [SerializeField]
        private Text temperatureText;
        [SerializeField]
        private Text latText;
        [SerializeField]
        private Text longText;
        [SerializeField]
        private Text weAviaText;
        [SerializeField]
        private Text cityText;
        [SerializeField]
        private Text sunSetText;
        [SerializeField]
        private Text sunRiseText;
        [SerializeField]
        private Text gpsText;
        [SerializeField]
        private Text gpsType;

        private Location location;
        private GPS gps;

        private GameController gameController;
        [SerializeField] private Text boosterGoldTimeIndicator;
        [SerializeField] private Text boosterMoodTimeIndicator;
        [SerializeField] private Text moodIndicator;
        void Start ()
        {
            location = FindObjectOfType<Location>();
            gps = FindObjectOfType<GPS>();
            gameController = FindObjectOfType<GameController>();
            
        }

        void Update ()
        {
            weatherText.text = location.CurrentWeather;
            temperatureText.text = "Temp = " + location.Temperature.ToString() + "C";
            latText.text = "Latitude = " + location.Latitude;
            longText.text = "Longitude = " + location.Longitude;
            sunRiseText.text = "SunRise = " + gameController.SunRiseHour;
            sunSetText.text = "SunSet = " + gameController.SunSetHour;
            cityText.text = "City: " + gameController.City;
            weAviaText.text = location.Weather.Available.ToString();
            gpsText.text = gps.Text;
            gpsType.text = gps.GpsType.ToString();
            // Booster times are shown divided by 3600 with an "h" suffix.
            boosterGoldTimeIndicator.text = (gameController.BoosterGoldTime / 3600).ToString() + "h";
            boosterMoodTimeIndicator.text = (gameController.BoosterMoodTime / 3600).ToString() + "h";
            // "f0" rounds mood to a whole number before showing it out of 1000.
            moodIndicator.text = gameController.GirlMood.ToString ("f0") + "/1000";
        }

        public void OnPress ()
        {
            location.OnceGetWeather();
        }

        public void PressClearCache ()
        {
            // Unity's Caching.ClearCache empties the downloaded asset bundle cache, so bundles
            // load from the network again.
            Caching.ClearCache();
        }

        public void PressResetLanguage ()
        {
            PlayerPrefs.DeleteKey ("Language");
        }

        public void PressRepeatTutorial ()
        {
            // Only the completion flag is removed; the saved "TutorialStep" stays, so Tutorial
            // resumes at the step it had reached.
            PlayerPrefs.DeleteKey("TutorialCompleted");
        }

        public void PressResetProgress ()
        {
            // Deletes every PlayerPrefs key, including tutorial progress, room choice and volume
            // settings.
            PlayerPrefs.DeleteAll();
        }

        public void PressGold ()
        {
            Purchaser purchaser = FindObjectOfType<Purchaser>();
            purchaser.Gold += 1000;
        }

        public void PressAddMood ()
        {
            gameController.GirlMood += 100;
        }

        public void PressRemoveMood()
        {
            gameController.GirlMood -= 100;
        }
    }
}
