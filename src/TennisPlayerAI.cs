/*
 * Eases the opponent paddle sideways toward the ball's x and clamps it to border. The paddle stays
 * still for blockTime seconds after Restart.
 */
using UnityEngine;

public class TennisPlayerAI : MonoBehaviour
{
    [SerializeField]
    private Transform ball;
    [SerializeField]
    private Rect border = new Rect();
    [SerializeField]
    private Vector3 startPosition = Vector3.zero;
    [SerializeField]
    private float speed = 1f;
    [SerializeField]
    private float blockTime = 1f;
    private float currentTime;
    private float currentBlockTime;

    private void Start()
    {
        // Overwrites the serialized value, so Restart returns the paddle to its scene position.
        startPosition = transform.position;
    }

    private void Update()
    {
        currentBlockTime += Time.deltaTime;

        if (currentBlockTime > blockTime)
        {
            currentTime += Time.deltaTime * speed;

            var targetPosition = new Vector3(ball.position.x, transform.position.y, transform.position.z);
            // The Lerp factor is deltaTime × speed. At 60 fps with speed 1 that is about 0.016,
            // closing roughly 1.6% of the gap per frame.
            transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * speed);

            transform.position = new Vector3(
            Mathf.Clamp(transform.position.x, border.width, border.x),
            Mathf.Clamp(transform.position.y, border.height, border.y),
            transform.position.z);
        }
    }

    public void BlowBall()
    {
        currentTime = 0;
    }

    public void Restart()
    {
        transform.position = startPosition;
        currentTime = 0;
        currentBlockTime = 0;
    }
}
