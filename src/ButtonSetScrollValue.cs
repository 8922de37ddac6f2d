/*
 * Adds speed per second to the scrollbar value while held, between PressDown and PressUp. There
 * are no end checks here, because Scrollbar clamps its value to 0..1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSetScrollValue : MonoBehaviour {    
    [SerializeField] private Scrollbar scrollbar;
    [SerializeField] private float speed;
    private bool isMove = false;

    public void PressDown()
    {
        isMove = true;
    }

    public void PressUp()
    {
        isMove = false;
    }

    private void Update()
    {
        if (isMove)
        {
            scrollbar.value += speed * Time.deltaTime;
        }
    }
}
