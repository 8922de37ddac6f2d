/*
 * Turns mouse drags or first-touch drags into tap and swipe flags that other scripts poll through
 * the static instance. A press records the start point. While the press is held, the drag vector
 * is measured; once it is longer than swipeLength pixels, the dominant axis picks the direction
 * and the drag is reset, so one press yields at most one swipe.
 */
using UnityEngine;

namespace Puzzle
{
    public class Swipe : MonoBehaviour
    {
        /// <summary>
        /// The first Swipe to wake becomes the instance, and any later one destroys its GameObject.
        /// </summary>
        public static Swipe instance = null;
        private bool tap, swipeLeft, swipeRight, swipeUp, swipeDown, isDragging;
        private Vector2 startTouch, swipeDelta;

        public float swipeLength = 50.0f;

        public Vector2 SwipeDelta { get { return swipeDelta; } }
        public bool SwipeLeft { get { return swipeLeft; } }
        public bool SwipeRight { get { return swipeRight; } }
        public bool SwipeUp { get { return swipeUp; } }
        public bool SwipeDown { get { return swipeDown; } }
        public bool Tap { get { return tap; } }


        // Use this for initialization
        void Awake()
        {
            if (instance != null)
            {
                Destroy(gameObject);
                return;
            }
            else
            {
                instance = this;
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Each flag stays true for at most the one frame in which it was set.
            tap = swipeLeft = swipeRight = swipeUp = swipeDown = false;

            #region Standalone Inputs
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
            // Touch checks run after the mouse checks, so a touch that begins in the same frame
            // overwrites the mouse start point.
            if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began)
            {
                tap = true;
                isDragging = true;
                startTouch = Input.touches[0].position;
            }
            else if (Input.touches.Length > 0 && (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled))
            {
                isDragging = false;
                Reset();
            }
            #endregion

            // Calculate the distance
            swipeDelta = Vector2.zero;
            if (isDragging)
            {
                if (Input.touches.Length > 0)
                    swipeDelta = Input.touches[0].position - startTouch;
                else if (Input.GetMouseButton(0))
                    swipeDelta = (Vector2)Input.mousePosition - startTouch;
            }

            // Did we cross the deadzone?
            if (swipeDelta.magnitude > swipeLength)
            {
                //Which direction?
                float x = swipeDelta.x;
                float y = swipeDelta.y;

                // Ties go vertical. Example: delta (-80, 30) has length about 85, which is over
                // 50, and |x| > |y| with x < 0, so it is a left swipe.
                if (Mathf.Abs(x) > Mathf.Abs(y))
                {
                    // left or right
                    if (x < 0)
                    {
                        swipeLeft = true;

                    }
                    else
                    {
                        swipeRight = true;
                    }
                }
                else
                {
                    // up or down
                    if (y < 0)
                    {
                        swipeDown = true;

                    }
                    else
                    {
                        swipeUp = true;
                    }
                }
                // Clearing isDragging means the button or finger must be pressed again before
                // another swipe can register.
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
