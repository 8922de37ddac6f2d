/*
 * Fires "Move" on one panel's Animator and activates the next panel when pressed.
 */
using UnityEngine;

public class MovePanel : MonoBehaviour {
    [SerializeField] private Animator panelAnimator = null;
    [SerializeField] private GameObject nextPanel = null;

    public void OnPress()
    {
        panelAnimator.SetTrigger("Move");
        nextPanel.SetActive(true);
    }
}
