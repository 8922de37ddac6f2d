/*
 * Starts a mini game scene. Awake records the singleton instance and passes the config to the UI
 * controller. It then passes the config and that UI controller to the game controller, and finally
 * asks the game controller to set up the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MiniGames
{
    public class GameManager : MonoBehaviour
    {
        [SerializeField]
        private BaseGameConfig _config;

        public static GameManager instance;
        
        public BaseGameController _gameController;
        public BaseUIController _uiController;
        
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }
            
            SetupDependencies();
            InitGame();
        }

        private void SetupDependencies()
        {
            _uiController.Construct(_config);
            _gameController.Construct(_config, _uiController);
        }

        private void InitGame()
        {
            _gameController.SetupScene();
        }

        public void OnExit()
        {
            SceneManager.LoadScene(2);
        }

        /// <summary>
        /// Reloads the current scene by its name, so the game starts again from its scene state.
        /// </summary>
        public void OnReload()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
