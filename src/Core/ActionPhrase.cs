/*
 * Loads a phrase table for the current girl, named GirlName followed by textAssetName. It returns
 * a line in the current language with the user name filled into {0}.
 */
using UnityEngine;
using Core;

namespace Core {
    public class ActionPhrase : LoaderCsv {
        private GameController gameController;
        
        [SerializeField] private string textAssetName = "Hallo";

        private void Start() {
            gameController = FindObjectOfType<GameController>();
            textAssetName = gameController.GirlName + textAssetName;

            UpdateCsv(textAssetName);
        }

        /// <summary>
        /// gameController is assigned only in Start, so this must not be called before Start has
        /// run.
        /// </summary>
        public string GetWords(int line) {
            return string.Format(Cell(gameController.CurrentLanguage, line), gameController.UserName);
        }
    }
}
