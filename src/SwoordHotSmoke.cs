/*
 * Moves this object to the pointer's world position each frame, with z fixed at 0. The On property
 * turns its collider on or off, which decides whether the smoke it passes over reacts to it.
 */
using UnityEngine;



public class SwoordHotSmoke : MonoBehaviour
{
    [SerializeField]
    private Camera targetCamera;
    [SerializeField]
    private TrailRenderer trailRenderer;
    [SerializeField]
    private Collider2D thisCollider;

    private void Update()
    {
        var worldPos = targetCamera.ScreenToWorldPoint(Input.mousePosition);
        transform.position = new Vector3(worldPos.x, worldPos.y, 0);
    }

    public bool On
    {
        set
        {
            thisCollider.enabled = value;
        }
    }
}
