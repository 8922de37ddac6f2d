/*
 * Goes back to the girl-selection screen by reactivating the SelectGirl object and hiding this
 * button's window.
 */
using UnityEngine;

namespace Core
{
    public class ButtonBackToLogScreen : MonoBehaviour
    {
        [SerializeField] private SelectGirlMenu selectGirl;
        [SerializeField] private GameObject thisWindow;

        public void OnPress()
        {
            selectGirl.gameObject.SetActive(true);
            thisWindow.SetActive(false);
        }
    }
}
