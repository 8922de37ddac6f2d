/*
 * Loads the tutorial table for the current girl, named Tutorial + GirlName, in Awake. It returns
 * lines in the current language with the user name inserted, and ChangeCsv swaps in another table
 * by name.
 */
using UnityEngine;
using Core;

namespace Core {
    public class GirlWordsTutorial : LoaderCsv {
        protected GameController gameController;

        private void Awake() {
            gameController = FindObjectOfType<GameController>();

            string textAssetName = "Tutorial" + gameController.GirlName;
            UpdateCsv(textAssetName);
        }

        public void ChangeCsv(string newTextAsset) {
            UpdateCsv(newTextAsset);
        }
        
        public string GetWords(int line) {
            // A line past LinesCount logs an error and returns "-" instead of reading the table.
            if (line > LinesCount) {
                Debug.LogError("WARNING: Tutorial. Обращение к несуществующей строке: "
                    + line + "; файл (textAssetName): Tutorial; LinesCount = " + LinesCount);
                return "-";
            }
            return string.Format(Cell(gameController.CurrentLanguage, line), gameController.UserName);
        }
    }
}
