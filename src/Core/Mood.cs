/*
 * Shows the companion's mood on a heart whose colour blend follows it, with a pop-up for the
 * change since the last update. It subscribes to the controller's OnChangeMood event in Awake,
 * unsubscribes in OnDestroy, and also refreshes each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Core
{
    public class Mood : MonoBehaviour {

        [SerializeField] private Animator addMoodTextAnimator = null;

        [SerializeField] private Animator heartAnimator = null;

        private GameController gameController;
        private float girlMoodPrev;

        private void Awake()
        {
            gameController = FindObjectOfType<GameController>();
            if (gameController == null)
            {
                SceneManager.LoadScene("1_Start");
            }
            girlMoodPrev = gameController.GirlMood;
            gameController.OnChangeMood += OnChangeMood;
        }

        private void OnEnable()
        {
            UpdateMoodGUI();
        }

        private void OnDestroy()
        {
            gameController.OnChangeMood -= OnChangeMood;
        }

        public void UpdateMoodGUI()
        {
            // Mood is divided by 1000 for the blend parameter, so a mood of 500 gives 0.5.
            float val = gameController.GirlMood / 1000;
            heartAnimator.SetFloat("color_blend", val);
            // Gains get an explicit plus and losses keep the minus from ToString: going from 300
            // to 345 shows "+45", and from 345 to 300 shows "-45". An unchanged value gives "0",
            // and no pop-up is shown.
            var sign = gameController.GirlMood > girlMoodPrev ? "+" : string.Empty;
            var diff = sign + (gameController.GirlMood - girlMoodPrev).ToString("f0");
            if (diff != "0")
            {
                addMoodTextAnimator.transform.position = heartAnimator.transform.position;
                addMoodTextAnimator.GetComponent<Text>().text = diff;
                addMoodTextAnimator.SetTrigger("Start");
            }
            girlMoodPrev = gameController.GirlMood;
        }

        private void OnChangeMood(float _value)
        {
            UpdateMoodGUI();
        }

        public void PressShowMood()
        {
            addMoodTextAnimator.GetComponent<Text>().text = gameController.GirlMood.ToString("f0");
            addMoodTextAnimator.SetTrigger("Start");
        }
    }
}
