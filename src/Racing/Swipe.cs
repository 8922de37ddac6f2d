/*
 * Turns mouse or first-touch input into one-frame flags for a tap or a swipe in one of four
 * directions. A press sets Tap and records the start point, and while the pointer is held the
 * offset from that point is measured. Once the offset exceeds swipeLength pixels, the dominant
 * axis picks the direction and tracking resets, so one drag yields one swipe.
 */
using UnityEngine;

namespace Racing
{
    public class Swipe : MonoBehaviour
    {
        private bool tap, swipeLeft, swipeRight, swipeUp, swipeDown;
        private bool isDragging;

        private Vector2 startTouch, swipeDelta;

        public float swipeLength = 50f;

        public Vector2 SwipeDelta { get { return swipeDelta; } }
        public bool SwipeLeft { get { return swipeLeft; } }
        public bool SwipeRight { get { return swipeRight; } }
        public bool SwipeUp { get { return swipeUp; } }
        public bool SwipeDown { get { return swipeDown; } }
        public bool Tap { get { return tap; } }

        private void Update()
        {
            // Every flag is cleared at the start of each frame, so readers see a tap or swipe only
            // during the frame it happened.
            tap = swipeLeft = swipeRight = swipeUp = swipeDown = false;

            #region Mouse Inputs

            if (Input.GetMouseButtonDown(0))
            {
                tap = true;
                startTouch = Input.mousePosition;
                isDragging = true;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                isDragging = false;
                Reset();
            }

            #endregion

            #region Mobile Inputs

            // Only the first touch is read.
            if (Input.touches.Length > 0)
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    tap = true;
                    isDragging = true;
                    startTouch = Input.touches[0].position;
                }
                else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
                {
                    isDragging = false;
                    Reset();
                }
            }

            #endregion

            //Calculate the distace
            swipeDelta = Vector2.zero;
            if (isDragging)
            {
                // Touch input takes priority over the mouse when both are present.
                if (Input.touches.Length > 0)
                    swipeDelta = Input.touches[0].position - startTouch;
                else if (Input.GetMouseButton(0))
                    swipeDelta = (Vector2)Input.mousePosition - startTouch;
            }

            //Did we cross the distance?, make a desition if so.
            if (swipeDelta.magnitude > swipeLength)
            {
                //Whic direction?
                float x = swipeDelta.x;
                float y = swipeDelta.y;
                // Example: a delta of (-80, 30) has length about 85, which is over 50, and |x| >
                // |y| with x < 0, so SwipeLeft is set; equal |x| and |y| count as vertical.
                if (Mathf.Abs(x) > Mathf.Abs(y))
                {
                    //Left or right
                    if (x < 0)
                        swipeLeft = true;
                    else
                        swipeRight = true;
                }
                else
                {
                    //Up or Down
                    if (y < 0)
                        swipeDown = true;
                    else
                        swipeUp = true;
                }
                // Resetting clears isDragging, so continuing the same drag cannot fire another
                // swipe until the pointer is pressed again.
                Reset();
            }
        }

        private void Reset()
        {
            startTouch = swipeDelta = Vector2.zero;
            isDragging = false;
        }
    }
}
