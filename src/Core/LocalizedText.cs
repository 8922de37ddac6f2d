/*
 * Keeps a Text in step with the interface table. On Start it shows its line and subscribes to
 * GameController.ChangeLanguage, so every language change rereads the line from
 * InterfaceLocalization; OnDestroy removes the subscription.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Core {
    // Shows one line of the interface table on its Text, in the current language.
    public class LocalizedText : MonoBehaviour {
        [SerializeField] private int line = 1;
        private GameController gameController;

        private void Start() {
            gameController = FindObjectOfType<GameController>();
            gameController.ChangeLanguage += UpdateText;
            UpdateText();
        }

        /// <summary>
        /// Without this, the event would go on calling a destroyed text.
        /// </summary>
        private void OnDestroy() {
            if (gameController != null) {
                gameController.ChangeLanguage -= UpdateText;
            }
        }

        public void ChangeLine(int newLine) {
            line = newLine;
            UpdateText();
        }

        private void UpdateText() {
            GetComponent<Text>().text = FindObjectOfType<InterfaceLocalization>().GetWords(line);
        }
    }
}
