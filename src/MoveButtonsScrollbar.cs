/*
 * Sets the attached Scrollbar to its end value 1 when the scene starts.
 */
using UnityEngine;

public class MoveButtonsScrollbar : MonoBehaviour {
    void Start () {
        GetComponent<UnityEngine.UI.Scrollbar>().value = 1;         
    }
}
