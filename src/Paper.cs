/*
 * Makes a paper sheet that falls on its own and can be dragged onto a Container of the matching
 * PaperType. A drop on the right folder adds 10 to the PaperGenerator score, and a drop on the
 * wrong one ends the game through AddMistake. While falling freely, contact with a folder settles
 * the result at once. While being dragged, contact only sets flags, and the result is settled when
 * the mouse is released.
 */
using UnityEngine;

public class Paper : MonoBehaviour {

    [SerializeField]
    private PaperType paperType;
    [SerializeField]
    private float minSpeed = 150f;
    public float MaxSpeed = 450f;
    [SerializeField]
    private float touchFactor = 0.33f;
    private float speed = 50f;
    private bool isTouch;
    private Vector3 mousePositionPrevious;
    private bool onTriggerRight;
    private bool onTriggerLose;

    private Animator folderAnimator;
    [HideInInspector]
    public PaperGenerator ParerGenerator;

    private void Start()
    {
        // Runs on the first frame after Instantiate, so the MaxSpeed that PaperGenerator sets
        // right after spawning is already in place. With 220 + 3 × 20 = 280, the speed is between
        // 150 and 280.
        speed = Random.Range(minSpeed, MaxSpeed);
    }

    private void OnMouseDown()
    {
        // Converts screen pixels into the 2048-unit-high world, so on a 1024-pixel screen a
        // 10-pixel drag moves the paper 20 units.
        touchFactor = 2048f / Screen.height;
        isTouch = true;
    }

    private void OnMouseUp()
    {
        isTouch = false;
        if (onTriggerRight)
        {
            ParerGenerator.Score += 10;
            if (folderAnimator != null)
            {
                folderAnimator.SetTrigger("Play");
            }
            Destroy(gameObject);
        }
        // Both flags can be true when the paper overlaps two folders, and then it scores and also
        // ends the game.
        if (onTriggerLose)
        {
            ParerGenerator.AddMistake();
            Destroy(gameObject);
        }
    }

    void Update()
    {
        if (ParerGenerator.IsGameRunning)
        {
            if (Input.GetMouseButtonDown(0))
            {
                mousePositionPrevious = Input.mousePosition;
            }

            if (isTouch)
            {
                transform.position += (Input.mousePosition - mousePositionPrevious) * touchFactor;
            }
            else
            {
                transform.position -= Vector3.up * Time.deltaTime * speed;
            }

            // Border keeps its minimums in width and height and its maximums in x and y. This
            // keeps the paper within x from -550 to 550 and y from -1100 to 1100.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, ParerGenerator.Border.width, ParerGenerator.Border.x),
                                             Mathf.Clamp(transform.position.y, ParerGenerator.Border.height, ParerGenerator.Border.y),
                                             transform.position.z);

            // Stored every frame, so the next drag step uses only that frame's mouse movement.
            mousePositionPrevious = Input.mousePosition;
        }
    }

    private void OnTriggerEnter2D(Collider2D collider2D)
    {
        if (collider2D.GetComponent<Container>() != null)
        {
            folderAnimator = collider2D.GetComponent<Animator>();
            if (isTouch)
            {
                if (paperType == collider2D.GetComponent<Container>().Type)
                {
                    onTriggerRight = true;
                }
                else
                {
                    onTriggerLose = true;
                }
            }
            else
            {
                if (paperType == collider2D.GetComponent<Container>().Type)
                {
                    ParerGenerator.Score += 10;
                    folderAnimator.SetTrigger("Play");
                }
                else
                {
                    ParerGenerator.AddMistake();
                }
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collider2D)
    {
        if (collider2D.GetComponent<Container>() != null)
        {
            // Only the flag for this folder's match type is cleared. If two folders of different
            // kinds overlap, leaving one keeps the other's flag set.
            if (paperType == collider2D.GetComponent<Container>().Type)
            {
                onTriggerRight = false;
            }
            else
            {
                onTriggerLose = false;
            }
        }
    }
}
