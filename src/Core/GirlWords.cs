/*
 * Loads the dialogue table for the current girl and scene and serves lines from it. By default the
 * table name is GirlName + FolderName, plus WeatherPath when FolderName starts with "W". When
 * autoSetTextAssetName is off, the serialized name is used unchanged. ChangeCsv takes a
 * caller-given name and appends the weather suffix by the same rule. GetWords returns localized
 * text with the user name inserted, and GetAvialableBackground picks a background number from
 * column 0.
 */
using System;
using UnityEngine;
using Core;

namespace Core {
    public class GirlWords : LoaderCsv {
        protected GameController gameController;

        [SerializeField] private string textAssetName = "bathroom";
        [SerializeField] private bool autoSetTextAssetName = true;

        private void Awake() {
            gameController = FindObjectOfType<GameController>();
            // A GameController must exist at Awake, because UpdateTexts reads it without a null
            // check.
            UpdateTexts();
        }

        public void ChangeCsv(string newTextAsset) {
            gameController = FindObjectOfType<GameController>();

            if (gameController == null) {
                Debug.LogError("Error: StartUpdateCsv gameController == null" + newTextAsset);
                return;
            }
            // Substring(0, 1) needs a non-empty FolderName.
            string weatherPath = (gameController.FolderName.Substring(0, 1) == "W") ? gameController.WeatherPath : string.Empty;

            newTextAsset += weatherPath;
            textAssetName = newTextAsset;

            UpdateCsv(textAssetName);
        }

        public string GetWords(int line) {
            // A line past LinesCount logs a warning and returns an empty string without reading
            // the table.
            if (LinesCount < line) {
                Debug.LogWarning("Error: GirlWords not inicialized. Line: " + line);
                return string.Empty;
            }

            return string.Format(Cell(gameController.CurrentLanguage, line), gameController.UserName);
        }

        public string GetAvialableBackground(int line) {
            if (line > LinesCount) {
                Debug.LogWarning("Error: Запрос незагруженной строки " + line);
                return "1";
            }

            // Column 0 lists the allowed backgrounds. A single number is returned as it is, and a
            // pair is split 50/50. "1,2,3" uses cut-offs 0.33 and 0.66, so "3" comes up about 34%
            // of the time. Any other value, and a line past LinesCount, gives "1".
            if (Cell(0, line) == "1") {
                return "1";
            } else if (Cell(0, line) == "2") {
                return "2";
            } else if (Cell(0, line) == "3") {
                return "3";
            } else if (Cell(0, line) == "1,2") {
                return (UnityEngine.Random.value > 0.5f) ? "1" : "2";
            } else if (Cell(0, line) == "1,3") {
                return (UnityEngine.Random.value > 0.5f) ? "1" : "3";
            } else if (Cell(0, line) == "2,3") {
                return (UnityEngine.Random.value > 0.5f) ? "2" : "3";
            } else if (Cell(0, line) == "1,2,3") {
                float value = UnityEngine.Random.value;
                if (value < 0.33f) {
                    return "1";
                } else if (value < 0.66f) {
                    return "2";
                } else {
                    return "3";
                }
            } else {
                return "1";
            }
        }

        public void UpdateTexts() {
            if(autoSetTextAssetName) {
                string weatherPath = (gameController.FolderName.Substring(0, 1) == "W") ? gameController.WeatherPath : string.Empty;


                textAssetName = gameController.GirlName + gameController.FolderName + weatherPath;
            }

            UpdateCsv(textAssetName);
        }
    }
}
