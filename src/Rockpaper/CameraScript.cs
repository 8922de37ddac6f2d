/*
 * Sets the orthographic half-height from the screen aspect so that the visible width is
 * widthToBeSeen world units, and recomputes it only when the screen size changes.
 */
using UnityEngine;

namespace Rockpaper
{
    public class CameraScript : MonoBehaviour
    {
        public float widthToBeSeen = 7.12f;
        int lastScreenWidth;
        int lastScreenHeight;

        void Update()
        {
            if (lastScreenWidth != Screen.width || lastScreenHeight != Screen.height)
            {
                lastScreenWidth = Screen.width;
                lastScreenHeight = Screen.height;
                // For 1080 by 1920: 7.12 * 1920 / 1080 * 0.5, about 6.33.
                Camera.main.orthographicSize = widthToBeSeen * lastScreenHeight / lastScreenWidth * 0.5f;
            }
        }
    }
}
