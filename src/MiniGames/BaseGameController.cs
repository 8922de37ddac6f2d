/*
 * Contract for a mini game: GameManager first calls Construct with the config and the UI, then
 * SetupScene.
 */
using UnityEngine;

namespace MiniGames
{
    public abstract class BaseGameController : MonoBehaviour
    {
        public abstract void Construct(BaseGameConfig config, BaseUIController uiManager);
        
        public abstract void SetupScene();
    }
}
