/*
 * Moves an object from StartPosition to FinishPosition over one second of physics steps, swaying
 * sideways along a sine curve, then destroys it.
 */
using UnityEngine;

public class MoveToPoint : MonoBehaviour
{
    private float moveTime = 0f;
    private float moveSpeed = 1f;
    public Vector3 StartPosition = Vector3.zero;
    public Vector3 FinishPosition = Vector3.zero;

    private void FixedUpdate()
    {
        var currentTime = moveTime * moveSpeed;
        // Vector2.Lerp drops z, so the object travels at z 0 regardless of the given positions.
        transform.position = Vector2.Lerp(StartPosition, FinishPosition, currentTime);
        float xOffset = Mathf.Sin((currentTime) * 9.42f)*0.8f;
        transform.position += Vector3.right * xOffset;
        moveTime += Time.fixedDeltaTime;
        if (moveTime * moveSpeed > 1f)
            Destroy(gameObject);
    }
}
