/*
 * Pushes the public State into the animator's wear_int parameter. Update sends it whenever it
 * changes, and OnEnable sends it again 0.1 s after the object is enabled.
 */
using UnityEngine;

namespace Blackjack
{
    public class Set : MonoBehaviour
    {
        private Animator thisAnimator;

        public int State;
        private int previousState;

        private void SetState()
        {
            thisAnimator.SetInteger("wear_int", State);
        }

        private void Awake()
        {
            thisAnimator = GetComponent<Animator>();
        }

        private void OnEnable()
        {
            // Update sends only on change, so re-enabling with an unchanged State depends on this
            // delayed send.
            Invoke("AfterOnEnable", 0.1f);
        }

        private void AfterOnEnable()
        {
            thisAnimator.SetInteger("wear_int", State);
        }

        private void Update()
        {
            if(State != previousState)
            {
                SetState();
            }

            previousState = State;
        }
    }
}
