/*
 * Button handler that sets target active or inactive according to the state chosen in the
 * Inspector.
 */
using UnityEngine;

public class ButtonSetActive : MonoBehaviour {

    [SerializeField] private GameObject target;
    [SerializeField] private bool state;

    public void OnPress() {
        target.SetActive(state);
    }
}
