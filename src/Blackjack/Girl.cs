/*
 * Tracks how many items the opponent has removed and links each step to coins. Remove and Dress
 * play an animator trigger and a sound, and move that item's ShoePrices value into or out of
 * Controller.GirlCoins. Save stores State, coins and an exit timestamp. Start restores them if
 * less than an hour has passed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Blackjack
{
    public class Girl : MonoBehaviour
    {
        private Animator thisAnimator;
        private AudioSource thisAudioSource;

        public int State
        {
            get
            {
                return state;
            }
            private set
            {
                state = value;
            }
        }

        /// <summary>
        /// Serialized so it shows in the inspector. State has a private setter, so only this class
        /// changes it at runtime.
        /// </summary>
        [SerializeField]
        private  int state;

        [SerializeField]
        private Controller controller;

        /// <summary>
        /// Price of each item, indexed by the State value before removal. Remove and Dress use the
        /// same index for a given item, so paying and buying back cancel out.
        /// </summary>
        public int[] ShoePrices;

        [SerializeField]
        private AudioClip removeClip;

        [SerializeField]
        private AudioClip dressClip;

        string keyNameTrystExitTime = "TrystExitTime";
        string keyNameTrystGirlState = "TrystGirlState";
        string keyNameTrystGirlCoins = "TrystGirlCoins";

        private void Awake()
        {
            thisAnimator = GetComponent<Animator>();
            thisAudioSource = GetComponent<AudioSource>();
        }

        private void Start()
        {
            TryLoad();
        }

        public void Remove()
        {
            // Caps State at 11. Remove at State 10 pays ShoePrices[10] and moves to 11, after
            // which further calls do nothing.
            if (State < 11)
            {
                thisAnimator.SetTrigger("Remove");
                controller.GirlCoins += ShoePrices[State];
                State += 1;
                thisAudioSource.clip = removeClip;
                thisAudioSource.Play();
            }
        }

        public void Dress()
        {
            if (State > 0)
            {
                thisAnimator.SetTrigger("Dress");
                // State is lowered before indexing, so the charge matches what Remove paid at that
                // level; from State 3 it charges ShoePrices[2].
                State -= 1;
                controller.GirlCoins -= ShoePrices[State];
                thisAudioSource.clip = dressClip;
                thisAudioSource.Play();
            }
        }

        private void TryLoad()
        {
            // With no saved exit time, GetInt returns 0, which makes the gap huge, so nothing is
            // restored.
            var time = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds - PlayerPrefs.GetInt(keyNameTrystExitTime);
            if (time < 3600)
            {
                
                if (PlayerPrefs.GetInt(keyNameTrystGirlState) > 0)
                {
                    thisAnimator.SetInteger("State", PlayerPrefs.GetInt(keyNameTrystGirlState));
                    State = PlayerPrefs.GetInt(keyNameTrystGirlState);
                }

                // Controller.Start reads the same key, so within the hour GirlCoins ends at the
                // saved value whichever Start runs first.
                controller.GirlCoins = PlayerPrefs.GetInt(keyNameTrystGirlCoins);
            }
        }

        public void Save()
        {
            PlayerPrefs.SetInt(keyNameTrystExitTime, (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds);
            PlayerPrefs.SetInt(keyNameTrystGirlState, State);
            PlayerPrefs.SetInt(keyNameTrystGirlCoins, controller.GirlCoins);
        }
    }
}
