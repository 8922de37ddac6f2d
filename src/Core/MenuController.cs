/*
 * Drives the start menu as a chain of panels. Each button handler fires an Animator trigger on the
 * panel being left ("Move", or "Return"/"ReturnMomental" to bring one back) and activates or
 * deactivates the neighbouring panel. The flow runs from user name to girl selection, girl info
 * and home, then hands off to the game controller, which also receives the entered user name. Most
 * handlers do nothing unless activeBackButton is true, and Escape quits the application from any
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Core
{
    public class MenuController : MonoBehaviour
    {
        [SerializeField] private GameController gameController = null;
        [SerializeField] private GameObject userNamePanel = null;
        [SerializeField] private GameObject selectGirlPanel = null;
        [SerializeField] private GameObject girlInfoPanel = null;
        [SerializeField] private GameObject saveGirlPanel = null;
        [SerializeField] private GameObject homePanel = null;
        [SerializeField] private Text inputName = null;
        [SerializeField] private Text userNameText = null;
        [SerializeField] private Text userNameText2 = null;
        [SerializeField] private SpriteRenderer[] girlSprites = null;
        /// <summary>
        /// Checked by the back, info, home and room handlers; while it is false those presses are
        /// ignored.
        /// </summary>
        private bool activeBackButton = true;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }

        public void PressNextToSelectGirl()
        {
            // An empty name still moves on to girl selection, but the labels, the controller and
            // saved data are left untouched.
            if (inputName.text != string.Empty)
            {
                userNameText.text = inputName.text;
                userNameText2.text = inputName.text;
                gameController.UserName = inputName.text;
                // Entering a name wipes every PlayerPrefs key but the one-time beta wipe's flag and the
                // chosen language, so the tutorial flag, the last mini-game and any stored daily regime
                // are gone and the new player starts from scratch.
                PlayerPrefs.DeleteAll();
                PlayerPrefs.SetInt("SecondBetaTest", 1);
                PlayerPrefs.SetInt("Language", gameController.CurrentLanguage);
            }
            userNamePanel.GetComponent<Animator>().SetTrigger("Move");
            selectGirlPanel.SetActive(true);
        }

        private void UnBlockButtons()
        {
            activeBackButton = true;
        }

        public void PressNextToHome()
        {
            selectGirlPanel.GetComponent<Animator>().SetTrigger("Move");
            homePanel.SetActive(true);
        }

        public void PressBackToUserName()
        {
            if (activeBackButton)
            {
                userNamePanel.SetActive(true);
                userNamePanel.GetComponent<Animator>().SetTrigger("ReturnMomental");
                selectGirlPanel.GetComponent<Animator>().SetTrigger("Move");
                selectGirlPanel.SetActive(false);
            }
        }

        public void PressToGirlInfo()
        {
            if (activeBackButton)
            {
                girlInfoPanel.SetActive(true);
                girlInfoPanel.GetComponent<Animator>().SetTrigger("ReturnMomental");
                selectGirlPanel.GetComponent<Animator>().SetTrigger("Move");
                gameController.SetLanguage(gameController.CurrentLanguage);

                // Girl sprites are hidden by zero alpha rather than deactivated;
                // PressBackToSelectGirl and PressBackSelectGirl restore alpha 1.
                foreach (var sprite in girlSprites)
                {
                    sprite.color = new Color(1, 1, 1, 0);
                }
            }
        }

        public void PressGoHome()
        {
            if (activeBackButton)
            {
                girlInfoPanel.GetComponent<Animator>().SetTrigger("Move");
                homePanel.SetActive(true);
            }
        }

        public void PressBackToSelectGirl()
        {
            if (activeBackButton)
            {
                foreach (var sprite in girlSprites)
                {
                    sprite.color = new Color(1, 1, 1, 1);
                }
                homePanel.SetActive(false);
                selectGirlPanel.GetComponent<Animator>().SetTrigger("ReturnMomental");
                girlInfoPanel.SetActive(false);
            }
        }

        public void PressBackSelectGirl()
        {
            if (activeBackButton)
            {
                // Invoke finds the method by its name string, so renaming DisableGirlInfoPanel
                // stops this call from working. The info panel stays active for 0.25 s while the
                // "Return" trigger plays on the selection panel.
                Invoke("DisableGirlInfoPanel", 0.25f);
                selectGirlPanel.GetComponent<Animator>().SetTrigger("Return");
                foreach (var sprite in girlSprites)
                {
                    sprite.color = new Color(1, 1, 1, 1);
                }
            }
        }

        private void DisableGirlInfoPanel()
        {
            if (activeBackButton)
            {
                girlInfoPanel.SetActive(false);
            }
        }

        public void GoToRoom()
        {
            if (activeBackButton)
            {
                homePanel.GetComponent<Animator>().SetTrigger("Move");
                // Starts the home panel's exit animation, then passes control to the game
                // controller.
                gameController.StartRoom();
            }
        }

        public void PressBackSaveToSelectGirl()
        {
            selectGirlPanel.SetActive(true);
            saveGirlPanel.SetActive(false);
        }
    }
}
