/*
 * Shows the wish and present buttons once, after a random number of phrases. It takes 10 mood if
 * the wish button is still showing when wishTime runs out.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Core
{
    public class WishController : MonoBehaviour
    {
        private int prases;

        [SerializeField]
        private int minPrases = 3;
        [SerializeField]
        private int maxPrases = 10;
        [SerializeField]
        private float wishTime = 25;

        private int showOnPrase = 10;        

        [SerializeField]
         private Button wishButton;
        [SerializeField]
        private Button presentButton;

        void Start ()
        {
            // Integer Random.Range excludes the maximum, so the defaults give 3 to 9.
            showOnPrase = UnityEngine.Random.Range (minPrases, maxPrases);
        }

        public void NextPrase ()
        {
            prases++;
            
            // The counter is never reset and the test is equality, so the buttons appear at most
            // once per component lifetime.
            if (prases == showOnPrase)
            {
                wishButton.gameObject.SetActive(true);
                presentButton.gameObject.SetActive(true);

                Invoke ("EndWish", wishTime);
            }
        }

        private void EndWish ()
        {
            if (wishButton.gameObject.activeSelf)
            {
                wishButton.gameObject.SetActive(false);
                presentButton.gameObject.SetActive(false);

                FindObjectOfType<GameController>().GirlMood -= 10;
            }
        }
    }
}
