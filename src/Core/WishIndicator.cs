/*
 * Shows and stores one need meter, chosen by key, as a value from 0 to 100 saved in PlayerPrefs
 * under the controller's GirlName plus the key. Awake subscribes to the GameController consumption
 * event that matches the key, and OnDestroy removes that same subscription. Buy and AddValue raise
 * the value and the consumption handlers lower it. Every change goes through SetValue, which
 * clamps, saves and redraws the bar.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Core
{

    public class WishIndicator : MonoBehaviour
    {

        /// <summary>
        /// Only food, cosmetic or shampoo hooks up a consumption event; the key is also the suffix
        /// of the PlayerPrefs key.
        /// </summary>
        [SerializeField]
        private string key = "food";
        [SerializeField]
        private Purchaser purchaser;

        [SerializeField]
        private Image filled;
        [SerializeField]
        private Text addText;

        [SerializeField]
        private Animator addTextAnimator;

        private GameController gameController;

        public event Action OnBuy;

        private void Awake()
        {
            gameController = FindObjectOfType<GameController>();
            if (key == "food")
            {
                gameController.OnConsumptionFood += OnConsumptionFood;
            }
            if (key == "cosmetic")
            {
                gameController.OnConsumptionCosmetic += OnConsumptionCosmetic;
            }
            if (key == "shampoo")
            {
                gameController.OnConsumptionShampoo += OnConsumptionShampoo;
            }
        }

        public void Start()
        {
            // A missing key reads as 0, which SetValue then saves, so a new meter starts empty.
            SetValue(PlayerPrefs.GetFloat(gameController.GirlName + key));
        }

        private void OnDestroy()
        {
            if (key == "food")
            {
                gameController.OnConsumptionFood -= OnConsumptionFood;
            }
            if (key == "cosmetic")
            {
                gameController.OnConsumptionCosmetic -= OnConsumptionCosmetic;
            }
            if (key == "shampoo")
            {
                gameController.OnConsumptionShampoo -= OnConsumptionShampoo;
            }
        }

        private void SetValue(float value)
        {
            // Clamping before saving keeps the stored value within 0..100, so consuming 30 from 10
            // stores 0, not -20.
            value = Mathf.Clamp(value, 0, 100);
            PlayerPrefs.SetFloat(gameController.GirlName + key, value);
            DrawIndicator(value);
        }

        private void DrawIndicator(float value)
        {
            // Fill is value over 100, so at 35 the bar is 0.35 full and yellow, because both 20
            // and 40 fall in the yellow band.
            filled.fillAmount = value / 100;
            if (value > 40)
            {
                filled.color = Color.green;
            }

            if (value <= 40 && value >= 20)
            {
                filled.color = Color.yellow;
            }

            if (value < 20)
            {
                filled.color = Color.red;
            }
        }

        private float GetValue
        {
            get
            {
                // Buy and AddValue read through this property, so the controller is looked up here
                // if the field is still empty.
                if(this.gameController == null)
                {
                    this.gameController = FindObjectOfType<GameController>();
                }
                if (PlayerPrefs.HasKey(gameController.GirlName + key))
                {
                    return PlayerPrefs.GetFloat(gameController.GirlName + key);
                }
                else
                {
                    return 0;
                }
            }
        }

        public void Buy(int _value)
        {
            // OnBuy listeners run before the value changes.
            if (OnBuy != null)
            {
                OnBuy();
            }
            SetValue(GetValue + _value);
            purchaser.NecessaryThanks = true;
            // The label shows ten times the amount added, so Buy(3) adds 3 but shows +30.
            addText.text = "+" + _value*10;
            addTextAnimator.SetTrigger("Start");
        }

        public void AddValue(int _value)
        {
            SetValue(GetValue + _value);
            addText.text = "+" + _value * 10;
            addTextAnimator.SetTrigger("Start");
        }

        private void OnConsumptionFood(float _value)
        {
            Debug.LogWarning("WishIndicator OnConsumptionFood");
            if (key == "food")
            {
                SetValue(GetValue - _value);
                // Unlike Buy and AddValue, consumption labels show the raw amount.
                addText.text = "-" + _value;
                addTextAnimator.SetTrigger("Start");
            }
        }

        //передбачимо и вичет за косметку
        private void OnConsumptionCosmetic(float _value)
        {
            if (key == "cosmetic")
            {
                SetValue(GetValue - _value);
                addText.text = "-" + _value;
                addTextAnimator.SetTrigger("Start");
            }
        }

        private void OnConsumptionShampoo(float _value)
        {
            if (key == "shampoo")
            {
                SetValue(GetValue - _value);
                addText.text = "-" + _value;
                addTextAnimator.SetTrigger("Start");
            }
        }
    }
}
