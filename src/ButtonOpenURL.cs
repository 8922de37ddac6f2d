/*
 * Opens the configured url through the platform's URL handler when pressed.
 */
using UnityEngine;

public class ButtonOpenURL : MonoBehaviour {
    [SerializeField] private string url = "http://unity3d.com/";

    public void Press()
    {
        Application.OpenURL(url);
    }
}
