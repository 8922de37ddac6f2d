/*
 * While the primary mouse button is held, this object follows the pointer, with screen pixels
 * mapped to world units against a 2048-pixel reference height. Every frame, touched or not, it is
 * kept inside border.
 */
using UnityEngine;

public class BaloonTouch : MonoBehaviour {
    private bool isTouch;
    [SerializeField] private float touchFactor = 1;

    public bool isGameStarted = true;

    [SerializeField] private Rect border = new Rect();

    private void Start() {
        int height = Screen.height;
        // At 1024 pixels high the factor is 2, so a point 100 pixels above the screen centre maps
        // to y = 100 × 2 × 0.01 = 2.
        touchFactor = 2048f / height;
    }

    private void Update() {
        isTouch = Input.GetMouseButton(0);
        if (isTouch) {
            transform.position = (Input.mousePosition - new Vector3(Screen.width / 2, Screen.height / 2)) * touchFactor * 0.01f;

        }

        // border is read as limits: width and height are the minimums, and x and y are the
        // maximums.
        transform.position = new Vector3(
            Mathf.Clamp(transform.position.x, border.width, border.x), 
            Mathf.Clamp(transform.position.y, border.height, border.y), 
            transform.position.z);

    }

}
