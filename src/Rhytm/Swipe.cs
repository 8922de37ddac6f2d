/*
 * Detects taps and four-direction swipes from the mouse or the first touch, and exposes them as
 * flags through a static instance. Every Update clears the flags first, so each one stays true
 * only until the next Update. A swipe is reported once the drag passes swipeLength pixels;
 * tracking then resets, so one press yields at most one swipe. NoteButton and LineCell poll these
 * flags while held.
 */
using UnityEngine;

namespace Rhytm
{
    public class Swipe : MonoBehaviour
    {
        /// <summary>
        /// The first instance keeps this slot; any later one destroys its whole GameObject in
        /// Awake.
        /// </summary>
        public static Swipe instance;

        public float swipeLength = 50f;


        private bool tap;
        private bool swipeLeft;
        private bool swipeRight;
        private bool swipeUp;
        private bool swipeDown;
        private bool isDragging;

        private Vector2 startTouch;
        private Vector2 swipeDelta;


        public Vector2 SwipeDelta
        {
            get { return swipeDelta; }
        }

        public bool SwipeLeft
        {
            get { return swipeLeft; }
        }

        public bool SwipeRight
        {
            get { return swipeRight; }
        }

        public bool SwipeUp
        {
            get { return swipeUp; }
        }

        public bool SwipeDown
        {
            get { return swipeDown; }
        }

        public bool Tap
        {
            get { return tap; }
        }

        private void Awake()
        {
            if (instance != null)
            {
                Destroy(this.gameObject);
            }
            else
            {
                instance = this;
            }
        }

        void Update()
        {
            // Each flag stays true only from the Update that detects it until the next one.
            tap = swipeLeft = swipeRight = swipeUp = swipeDown = false;

            if (Input.GetMouseButtonDown(0))
            {
                tap = true;
                // The Vector3 mouse position is converted to Vector2, which drops z.
                startTouch = Input.mousePosition;
                isDragging = true;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                isDragging = false;
                Reset();
            }

            // Touch is checked after the mouse, so on a frame that has both, the touch start point
            // wins.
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

            // Calculate the swipe
            swipeDelta = Vector2.zero;
            if (isDragging)
            {
                if (Input.touches.Length > 0)
                {
                    // Touch takes priority over the mouse. The delta is always measured from the
                    // press point, not from the previous frame.
                    swipeDelta = Input.touches[0].position - startTouch;
                }
                else if (Input.GetMouseButton(0))
                {
                    swipeDelta = (Vector2)Input.mousePosition - startTouch;
                }
            }

            // Did we cross the swipe threshold?
            if (swipeDelta.magnitude > swipeLength)
            {
                // Which dir?
                float x = swipeDelta.x;
                float y = swipeDelta.y;
                // Worked case: a delta of (-60, 20) has length about 63, which is over 50; |x|
                // beats |y| and x is negative, so swipeLeft is set. When |x| and |y| are equal,
                // the swipe counts as vertical.
                if (Mathf.Abs(x) > Mathf.Abs(y))
                {
                    // Left or right?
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
                    // Up or Down?
                    if (y < 0)
                    {
                        swipeDown = true;
                    }
                    else
                    {
                        swipeUp = true;
                    }
                }

                // Dropping the drag means the same press cannot report another swipe until a new
                // press begins.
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
