/*
 * Moves the player paddle by twice the mouse drag delta and clamps it inside border. In that Rect,
 * width and x act as the lower and upper x limits, and height and y as the y limits.
 */
using UnityEngine;

public class TennisPlayer : MonoBehaviour
{
    private float touchFactor = 2.0f;
    private bool isTouch;
    private Vector3 mousePositionPrevious = Vector3.zero;

    public bool isGameStarted = true;
    [SerializeField]
    private Rect border = new Rect();
    public bool isAttacking = true;

    private void Update()
    {
        isTouch = Input.GetMouseButton(0);

        // Reset on press, so the first frame of a drag moves nothing.
        if (Input.GetMouseButtonDown(0))
        {
            mousePositionPrevious = Input.mousePosition;
        }

        if (isTouch)
        {
            transform.position += (Input.mousePosition - mousePositionPrevious) * touchFactor;
        }

        transform.position = new Vector3(
            Mathf.Clamp(transform.position.x, border.width, border.x),
            Mathf.Clamp(transform.position.y, border.height, border.y),
            transform.position.z);

        mousePositionPrevious = Input.mousePosition;
    }

    public void Attack()
    {
        isAttacking = true;
    }

    public void Return()
    {
        isAttacking = false;
    }
}
