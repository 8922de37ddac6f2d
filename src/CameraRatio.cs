/*
 * Keeps the visible world width at 1536 units: half-height 768·h/w times aspect w/h always gives
 * 768.
 */
using UnityEngine;

public class CameraRatio : MonoBehaviour
{
    private void Start()
    {
        float heightToWidth = (float)Screen.height / Screen.width;
        GetComponent<Camera>().orthographicSize = 768f * heightToWidth;
    }

    private void Update()
    {
    }
}
