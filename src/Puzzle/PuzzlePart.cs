/*
 * One tile of the sliding picture puzzle. It holds its solved grid cell, its current grid cell and
 * its image. While dragging is set, it polls the shared Swipe singleton each frame and fires the
 * matching direction callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Puzzle
{
    public class PuzzlePart : MonoBehaviour
    {
        public Vector2Int puzzleRightPosition;
        public Vector2Int puzzleCurrentPosition;
        public RawImage image;

        public Action<PuzzlePart> swipeLeft;
        public Action<PuzzlePart> swipeRight;
        public Action<PuzzlePart> swipeUp;
        public Action<PuzzlePart> swipeDown;

        private bool dragging;

        /// <summary>
        /// Only the first direction in left, right, up, down order is reported, and dragging is
        /// cleared before the callback, so one drag fires at most one swipe. Swipe.instance must
        /// already exist.
        /// </summary>
        private void Update()
        {
            if (dragging)
            {	
                if (Swipe.instance.SwipeLeft)
                {
                    dragging = false;
                    swipeLeft?.Invoke(this);
                }
                else
                if (Swipe.instance.SwipeRight)
                {
                    dragging = false;
                    swipeRight?.Invoke(this);
                }
                else
                if (Swipe.instance.SwipeUp)
                {
                    dragging = false;
                    swipeUp?.Invoke(this);
                }
                else
                if (Swipe.instance.SwipeDown)
                {
                    dragging = false;
                    swipeDown?.Invoke(this);
                }
            }
        }

        public void StartDragging()
        {
            dragging = true;
        }

        public void StopDragging()
        {
            dragging = false;
        }

        public void SetTexture(Texture2D texture)
        {
            image.texture = texture;
        }
    }
}
