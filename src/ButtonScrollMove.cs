using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hold-to-scroll arrow that moves the scrollbar at speed per second while held. It hides itself
/// when the value reaches the end it moves toward: 0 for negative speed, 1 for positive. It
/// reactivates the opposite arrow whenever the value is between 0.02 and 0.98.
/// </summary>
public class ButtonScrollMove : MonoBehaviour {
    [SerializeField] private Scrollbar scrollbar;
    [SerializeField] private ButtonScrollMove otherButton;
    [SerializeField] private bool pressed;
    [SerializeField] private float speed = 1f;

    public void OnPressDown()
    {
        pressed = true;        
    }

    public void OnPressUp()
    {
        pressed = false;
    }

    private void OnEnable()
    {
        // Clears any hold left over from when the button was hidden at an end.
        pressed = false;
    }

    private void Update()
    {
        if (pressed)
            scrollbar.value += speed * Time.deltaTime;

        if (speed < 0 && scrollbar.value == 0)
            gameObject.SetActive(false);

        if (speed > 0 && scrollbar.value == 1)
            gameObject.SetActive(false);

        if (scrollbar.value > 0.02f && scrollbar.value < 0.98f)
            otherButton.gameObject.SetActive(true);
    }
}
