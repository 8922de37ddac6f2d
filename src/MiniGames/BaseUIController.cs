/*
 * Base for mini game UI. Construct receives the config, and OnExitPressed and OnReloadPressed only
 * raise the exit and reload UnityEvents set in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MiniGames
{
    public abstract class BaseUIController : MonoBehaviour
    {
        public UnityEvent onExitPressed;
        public UnityEvent onReloadPressed;

        public abstract void Construct(BaseGameConfig config);
        
        public void OnExitPressed()
        {
            onExitPressed.Invoke();
        }

        public void OnReloadPressed()
        {
            onReloadPressed.Invoke();
        }
    }
}
