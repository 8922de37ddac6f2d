using UnityEngine;

namespace Core {
    // The room's action buttons: shown while she listens, hidden while she talks.
    public class InteractionMenu : MonoBehaviour {
        [SerializeField] private GameObject panel;

        public void Show() {
            panel.SetActive(true);
        }

        public void Hide() {
            panel.SetActive(false);
        }
    }
}
