/*
 * Slides the coin along y each frame by roadSpeed per frame at 60 fps, whatever the actual frame
 * rate.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    public float roadSpeed;

    private void Update()
    {
        transform.position = new Vector3(
            transform.position.x,
            transform.position.y + roadSpeed * Time.deltaTime * 60.0f,
            transform.position.z
        );
    }
}
