/*
 * Asks the scene's GameController to start the room when pressed.
 */
using UnityEngine;

namespace Core
{
    public class ButtonStartRoom : MonoBehaviour
    {
        public void OnPress()
        {
            GameController gameController = FindObjectOfType<GameController>();
            gameController.StartRoom();
        }        
    }
}
