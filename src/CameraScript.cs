/*
 * Keeps widthToBeSeen world units visible across the screen by setting the main camera's
 * orthographic size, which is half the visible height, whenever the resolution changes; 1080×1920
 * gives 7.12 × 1920 / 1080 × 0.5 ≈ 6.33.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public float widthToBeSeen = 7.12f;

    private int lastScreenWidth;
    private int lastScreenHeight;

    void Update()
    {
        if ((Screen.width != lastScreenWidth) || (Screen.height != lastScreenHeight))
        {
            lastScreenWidth = Screen.width;
            lastScreenHeight = Screen.height;

            Camera.main.orthographicSize = widthToBeSeen * lastScreenHeight / lastScreenWidth * 0.5f;
        }
    }
}
