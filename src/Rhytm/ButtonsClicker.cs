/*
 * Turns a press and release over a collider on the "Buttons" layer into a note shot from the
 * pressed NoteButton. The press marks that button as dragging and remembers it. A swipe reported
 * by that button clears the remembered button, so the following release fires nothing.
 */
using UnityEngine;

namespace Rhytm
{
    public class ButtonsClicker : MonoBehaviour
    {
        /// <summary>
        /// Button under the last press; null when nothing is armed or when the press turned into a
        /// swipe.
        /// </summary>
        private NoteButton pickedButton;
        public float noteFlightSpeed = 0.1f;

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                RaycastHit hit = new RaycastHit();
                LayerMask mask = LayerMask.GetMask("Buttons");

                if (Physics.Raycast(ray, out hit, float.MaxValue, mask))
                {
                    NoteButton button = hit.collider.gameObject.GetComponent<NoteButton>();
                    button.MouseDown();

                    pickedButton = button;

                    // Removing both handlers before adding them stops repeated presses on the same
                    // button from stacking extra subscriptions.
                    button.swipeLeft -= OnButtonSwipeLeft;
                    button.swipeRight -= OnButtonSwipeRight;
                    button.swipeLeft += OnButtonSwipeLeft;
                    button.swipeRight += OnButtonSwipeRight;
                }
            }

            // The release only has to land on some Buttons-layer collider; the shot comes from the
            // button remembered at press time, not from the one under the release.
            if (Input.GetMouseButtonUp(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                RaycastHit hit = new RaycastHit();
                LayerMask mask = LayerMask.GetMask("Buttons");

                if (Physics.Raycast(ray, out hit, float.MaxValue, mask))
                {
                    if (pickedButton != null)
                    {
                        pickedButton.SpawnNote(noteFlightSpeed);
                        pickedButton = null;
                    }
                }
            }
        }

        /// <summary>
        /// Both swipe directions detach from the button and disarm it, which cancels the pending
        /// shot.
        /// </summary>
        private void OnButtonSwipeRight(NoteButton button)
        {
            button.swipeLeft -= OnButtonSwipeLeft;
            button.swipeRight -= OnButtonSwipeRight;
            pickedButton = null;
        }

        private void OnButtonSwipeLeft(NoteButton button)
        {
            button.swipeLeft -= OnButtonSwipeLeft;
            button.swipeRight -= OnButtonSwipeRight;
            pickedButton = null;
        }
    }
}
