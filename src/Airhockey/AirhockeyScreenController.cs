/*
 * Keeps the score of an air hockey match and decides when it ends. Awake hooks the puck's goal
 * callbacks. Each goal raises a score, fires scoreChanged, stops the puck and drops it at a random
 * x between -2 and 2: on the positive-z half after a player goal, on the negative-z half after an
 * enemy goal. The third goal for either side clears matchStarted, which both pushers check before
 * they move, and fires win or lose once per match. NextLevel and RestartLevel recenter the puck,
 * zero both scores and open the match again.
 */
using MiniGames;
using UnityEngine;

namespace Airhockey
{
    public class AirhockeyScreenController : MonoBehaviour
    {
        public System.Action scoreChanged;
        public PuckController puck;

        public int playerScore;

        public int enemyScore;

        public System.Action win;

        public System.Action lose;
        /// <summary>
        /// Saved in OnEnable and restored in OnDisable, so landscape mode is forced only while this
        /// component is enabled.
        /// </summary>
        private ScreenOrientation oldScreenOrientation;
        private bool matchStarted;

        /// <summary>
        /// Starts at 10. NextLevel adds 5 per cleared level (10, 15, 20 and so on), RestartLevel
        /// sets it back to 10, and a loss sets it to 0.
        /// </summary>
        int reward = 10;

        public bool MatchStarted => matchStarted;

        void Awake()
        {
            puck.playerMadeGoal += PlayerMadeGoal;
            puck.enemyMadeGoal += EnemyMadeGoal;
            matchStarted = true;
        }

        void OnEnable()
        {
            oldScreenOrientation = Screen.orientation;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }

        void OnDisable()
        {
            Screen.orientation = oldScreenOrientation;
        }

        public void NextLevel()
        {
            puck.transform.localPosition = new Vector3(0, 0.059f, 0);
            reward += 5;
            playerScore = 0;
            enemyScore = 0;
            scoreChanged?.Invoke();
            matchStarted = true;
        }

        public void RestartLevel()
        {
            puck.transform.localPosition = new Vector3(0, 0.059f, 0);
            reward = 10;
            playerScore = 0;
            enemyScore = 0;
            scoreChanged?.Invoke();
            matchStarted = true;
        }

        public int GetRewardAmount()
        {
            return reward;
        }

        void PlayerMadeGoal()
        {
            playerScore++;
            scoreChanged?.Invoke();
            puck.ResetVelocity();

            float x = Random.Range(-2f, 2f);
            float z = Random.Range(0.1f, 2f);
            puck.transform.position = new Vector3(x, puck.transform.position.y, z);
            // A score above 2 means the third goal wins. The matchStarted check stops later goals
            // in the same match from firing win again.
            if (playerScore > 2 && matchStarted)
            {
                matchStarted = false;
                win();
            }
        }

        void EnemyMadeGoal()
        {
            enemyScore++;
            scoreChanged?.Invoke();
            puck.ResetVelocity();

            float x = Random.Range(-2f, 2f);
            float z = Random.Range(-0.1f, -2f);
            puck.transform.position = new Vector3(x, puck.transform.position.y, z);

            if (enemyScore > 2 && matchStarted)
            {
                matchStarted = false;
                reward = 0;
                lose();
            }
        }
    }
}
