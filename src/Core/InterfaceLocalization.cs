/*
 * Loads the interface text table once and keeps it across scene loads. UI strings are returned by
 * line in the current language with the user name inserted.
 */
using UnityEngine;
using Core;

namespace Core {
    public class InterfaceLocalization : LoaderCsv {
        [SerializeField] private GameController gameController;
        [SerializeField] private string textAssetName = "interface";

        private void Awake() {
            // Singleton
            InterfaceLocalization[] objs = FindObjectsOfType<InterfaceLocalization>();
            // A later instance destroys its own object, and DontDestroyOnLoad keeps the survivor.
            if (objs.Length > 1) {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(this);

            UpdateCsv(textAssetName);
        }
        
        public string GetWords(int line) {
            // gameController is only set through the Inspector, so it must be assigned there.
            return string.Format(Cell(gameController.CurrentLanguage, line), gameController.UserName);
        }
    }
}
