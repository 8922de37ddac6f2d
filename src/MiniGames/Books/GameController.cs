/*
 * Drives the book mini-game round by round. It owns a BooksManager, starts a countdown for each
 * set, shows the help arrow on the first level, and awards hearts when a set is completed.
 * Construct must run before SetupScene. Each CreateBooks call builds a set of the current size and
 * then advances size and level for the next call. A bad set undoes that advance and rebuilds, a
 * completed set adds hearts and builds the next, and when the timer runs out the books freeze and
 * the finish screen appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGames.Books
{
    public class GameController : BaseGameController
    {
        [SerializeField] private List<BoxCollider2D> _shelfs = new List<BoxCollider2D>();
        
        private BooksManager _booksManager;

        private BooksConfig _booksConfig;
        private UIController _uiController;

        private int _curBooksCount;
        private GameObject _helpArrow;
        private int _curLevelCount;

        public override void Construct(BaseGameConfig config, BaseUIController uiController)
        {
            _booksConfig = config as BooksConfig;
            _uiController = uiController as UIController;

            _booksManager = gameObject.AddComponent<BooksManager>();
            _booksManager.Construct(_booksConfig, _shelfs);

            _booksManager.onLevelCompleted += LevelCompleted;
            _booksManager.onBadSetCreated += BadSetCreated;
            _booksManager.onBooksConnected += BooksConnected;
        }

        public override void SetupScene()
        {
            _helpArrow = Instantiate(_booksConfig.helpArrowPrefab);
            _helpArrow.SetActive(false);
                
            _curBooksCount = _booksConfig.startBooksCount;
            // Resets the saved heart total to startScore at the start of each scene.
            InitPlayerPrefs();
            CreateBooks();
        }


        public void BooksConnected()
        {
            StopTimer();
            
            _helpArrow.SetActive(false);
        }

        public void LevelCompleted()
        {
            IncreasePlayerPrefs();
            _helpArrow.SetActive(false);
            CreateBooks();
        }

        public void BadSetCreated()
        {
            StopTimer();
            // Undoes the advance made at the end of the last CreateBooks, so the same size is
            // rebuilt.
            _curLevelCount--;
            _curBooksCount--;
            CreateBooks();       
        }

        void CreateBooks()
        {
            _booksManager.CreateBooks(_curBooksCount);
            // Timer's first part runs inside StartCoroutine, so its task time uses the level from
            // before the advance below.
            StartTimer();
            
            _uiController.UpdateLevelCounter(_curLevelCount);

            if (_curLevelCount == 0)
            {
                var position = new Vector3();
                if(_booksManager.TryGetPositionForArrow(out position))
                {
                    _helpArrow.transform.position = position;
                    _helpArrow.SetActive(true);
                }
                else
                {
                    _helpArrow.SetActive(false);
                }
            }
            else
            {
                _helpArrow.SetActive(false);
            }

            // Size grows by one per set up to maxBooksCount, then returns to startBooksCount at
            // level 0. With start 3 and max 5 the sets hold 3, 4, 5, then 3 books.
            if (_curBooksCount < _booksConfig.maxBooksCount)
            {
                _curBooksCount++;
                _curLevelCount++;
            }
            else
            {
                _curBooksCount = _booksConfig.startBooksCount;
                _curLevelCount = 0;
            }
        }
        
        private void StartTimer()
        {
            StartCoroutine(nameof(Timer));
            _uiController.ShowTimer();
        }

        private void StopTimer()
        {
            // StopCoroutine by name stops the Timer that was started by name, so a rebuilt set
            // does not run two countdowns.
            StopCoroutine(nameof(Timer));
            _uiController.HideTimer();
        }
        
        private IEnumerator Timer()
        {
            // The time limit shrinks with level and stays within min and max: max 30, decrement 2
            // and level 3 give 24 s.
            var taskTime = Mathf.Clamp(_booksConfig.maxTaskTime - _curLevelCount * _booksConfig.timeDecrement,
                _booksConfig.minTaskTime, _booksConfig.maxTaskTime);
            
            var startLevelTime = Time.time;

            while (Time.time - startLevelTime < taskTime)
            {
                var elapsedTime = taskTime - (Time.time - startLevelTime);
                _uiController.UpdateTimer(elapsedTime);
                
                // The display refreshes once per second with the remaining time.
                yield return new WaitForSeconds(1f);
            }

            _booksManager.StopGame();
            _uiController.HideTimer();
            _uiController.HideBottomPanel();
            _uiController.ShowFinishScreen();
        }

        void InitPlayerPrefs()
        {
            ControllerSaveLove.SaveLove(_booksConfig.startScore);
            _uiController.ChangeScore(_booksConfig.startScore);
        }

        void IncreasePlayerPrefs()
        {
            var love = ControllerSaveLove.GetLove();
            love += _booksConfig.heartsByLevelIncrement;
            ControllerSaveLove.SaveLove(love);
            
            _uiController.ChangeScore(love);
        }
    }
}
