/*
 * Lets the player drag a puzzle piece with the mouse and drop it onto a slot, where it swaps with
 * the piece already there. Each PuzzlePlace records its occupant in Pit, and each piece records
 * its slot in MyPlace. ChangeToPart updates both links together. After each drop onto a slot,
 * CheckRight compares every slot's Id with its occupant's Id and reports completion to
 * PuzzleScoreController. That controller's Paused flag blocks both pick-up and drop.
 */
using UnityEngine;

public class PicturePart : MonoBehaviour
{
    public Transform MyPlace;
    [SerializeField]
    private PuzzleScoreController puzzleScoreController;

    public int Id;

    private float screenScaleFactor;
    private bool isDragging = false;
    private Vector3 mousePositionPrevious = Vector3.zero;
    private PuzzlePlace[] allPlaces;
    private SpriteRenderer spriteRenderer;

    private void Start()
    {
        // Converts mouse pixels to world units. On a 1024-pixel-high screen the factor is 2, so a
        // 10-pixel mouse move shifts the piece 20 units.
        screenScaleFactor = 2048f / Screen.height;
        allPlaces = FindObjectsOfType<PuzzlePlace>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        if (isDragging)
        {
            transform.position += (Input.mousePosition - mousePositionPrevious) * screenScaleFactor;
        }

        // Stored every frame, even when not dragging, so each frame moves the piece by that
        // frame's mouse delta only.
        mousePositionPrevious = Input.mousePosition;
    }

    private void OnMouseDown()
    {
        if (!puzzleScoreController.Paused)
        {
            mousePositionPrevious = Input.mousePosition;
            isDragging = true;
            spriteRenderer.sortingOrder = 2;
        }
    }

    private void OnMouseUp()
    {
        isDragging = false;

        if (!puzzleScoreController.Paused)
        {
            Drop();
        }
    }

    private void Drop()
    {
        var nearestPlace = NearestFreePlace;

        if (nearestPlace != null)
        {
            ChangeToPart(nearestPlace);

            CheckRight();
        }
        else
        {
            transform.position = MyPlace.position;
        }

        spriteRenderer.sortingOrder = 1;
    }

    /// <summary>
    /// Swap trace: this piece sits in slot A and is dropped on slot B, which holds piece Q. This
    /// piece moves to B and Q moves to A; A.Pit becomes Q, B.Pit becomes this, Q.MyPlace becomes A
    /// and this.MyPlace becomes B. B's Pit must be copied into A before B.Pit is overwritten.
    /// </summary>
    public void ChangeToPart(Transform place)
    {
        transform.position = place.position;

        place.GetComponent<PuzzlePlace>().Pit.transform.position = MyPlace.position;

        MyPlace.GetComponent<PuzzlePlace>().Pit = place.GetComponent<PuzzlePlace>().Pit;
        place.GetComponent<PuzzlePlace>().Pit = this.gameObject;

        MyPlace.GetComponent<PuzzlePlace>().Pit.GetComponent<PicturePart>().MyPlace = MyPlace;

        MyPlace = place;

        Debug.LogWarning("ChangeToPart");
    }

    /// <summary>
    /// Returns the first PuzzlePlace, in FindObjectsOfType order, that lies under 100 units away,
    /// occupied or not. A null result sends the piece back to MyPlace.
    /// </summary>
    private Transform NearestFreePlace
    {
        get
        {
            foreach (var place in allPlaces)
            {
                if (Vector3.Distance(transform.position, place.transform.position) < 100)
                {
                    return place.transform;
                }
            }

            return null;
        }
    }

    private void CheckRight()
    {
        var rightPlace = true;

        foreach (var place in allPlaces)
        {
            if (place.Id != place.GetComponent<PuzzlePlace>().Pit.GetComponent<PicturePart>().Id)
            {
                rightPlace = false;
            }
        }

        if (rightPlace)
        {
            puzzleScoreController.LevelComplete();
            Debug.LogWarning(gameObject.name + ": LevelComplete");
        }
    }
}
