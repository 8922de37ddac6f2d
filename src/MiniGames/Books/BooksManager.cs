/*
 * Builds a random set of book prefabs on the shelves and watches them each physics step until
 * every colour is joined, then reports the result. CreateBooks resets the shelves and counters
 * before placing books, and AddBookOnShelf counts each created book by colour. FixedUpdate
 * compares those counts with how many books currently report NearestFound. A set solved within 0.3
 * s of creation is reported as bad; otherwise onBooksConnected fires and a coroutine pauses
 * dragging, waits, and raises onLevelCompleted. Construct must run first, since every step reads
 * the config and the shelf list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace MiniGames.Books
{
    public class BooksManager : MonoBehaviour
    {
        [SerializeField] private List<float> _shelfFullness = new List<float>();

        [SerializeField] private List<GameObject> _books = new List<GameObject>();
        [SerializeField] private List<GameObject> _booksBySize;

        [SerializeField] private int _createdGreen = 0;
        [SerializeField] private int _createdRed = 0;
        [SerializeField] private int _createdBlue = 0;

        [SerializeField] private int _connectedGreen = 0;
        [SerializeField] private int _connectedRed = 0;
        [SerializeField] private int _connectedBlue = 0;

        private bool _pause;

        private BooksConfig _booksConfig;
        private List<BoxCollider2D> _shelfs;

        private float _timeOfCreation;

        public UnityAction onLevelCompleted;
        public UnityAction onBadSetCreated;

        public UnityAction onBooksConnected;

        private int _curCount;

        public void Construct(BooksConfig booksConfig, List<BoxCollider2D> shelfs)
        {
            _booksConfig = booksConfig;
            _shelfs = shelfs;
        }

        public void CreateBooks(int count)
        {
            _curCount = count;
            InitShelfs();
            SortBooksBySize();
            CreateRandomSet(count);
        }

        public void InitShelfs()
        {
            _shelfFullness.Clear();
            // One fullness slot per shelf, all starting at zero and indexed like _shelfs.
            _shelfFullness = Enumerable.Repeat((float) 0, _shelfs.Count).ToList();

            foreach (var book in _books)
            {
                // Books from the previous set are destroyed, so the created counts below describe
                // only the new set.
                Destroy(book);
            }

            _books.Clear();
            
            _createdGreen = 0;
            _createdBlue = 0;
            _createdRed = 0;
            
            _connectedBlue = 0;
            _connectedGreen = 0;
            _connectedRed = 0;
        }

        public void SortBooksBySize()
        {
            _booksBySize = _booksConfig.booksPrefabs.OrderBy(x => x.GetComponent<BoxCollider2D>().size.x).ToList();
        }

        public void CreateRandomSet(int count)
        {
            for (var i = 0; i < count; i++)
            {
                var curShelf = UnityEngine.Random.Range(0, _shelfs.Count);
                    
                // If the chosen shelf is too full, one retry goes to 1 - curShelf, which is the
                // other shelf when there are two. If that also fails the book is skipped, so fewer
                // than count books can appear.
                if (AddBookOnShelf(curShelf)) continue;

                AddBookOnShelf(1 - curShelf);
            }

            // Start time for the 0.3 s bad-set check in FixedUpdate.
            _timeOfCreation = Time.time;
        }

        private bool AddBookOnShelf(int shelfNum)
        {
            var bookNum = UnityEngine.Random.Range(0, _booksConfig.booksPrefabs.Count);
            var width = _booksConfig.booksPrefabs[bookNum].GetComponent<BoxCollider2D>().size.x;

            var newFullness = _shelfFullness[shelfNum] + width;
            // Width comes from the prefab's BoxCollider2D, and a book fits while the summed widths
            // stay at or below shelfWidth.
            if (newFullness <= _booksConfig.shelfWidth)
            {
                var curBook = Instantiate(_booksConfig.booksPrefabs[bookNum]);
                // Horizontal scatter of up to a fifth of the shelf width each way, for example ±2
                // for width 10. Books start 1 unit above the shelf.
                var pos = UnityEngine.Random.Range(-_booksConfig.shelfWidth / 5, _booksConfig.shelfWidth / 5);

                curBook.transform.position = _shelfs[shelfNum].transform.position + new Vector3(pos, 1f, 0);

                _shelfFullness[shelfNum] = newFullness;
                _books.Add(curBook);

                // Construct runs before Color is read, so the colour is counted after the book is
                // set up.
                curBook.GetComponent<BookController>().Construct(_booksConfig);
                var curColor = curBook.GetComponent<BookController>().Color;

                if (curColor == BookColor.Blue)
                {
                    _createdBlue++;
                }

                if (curColor == BookColor.Green)
                {
                    _createdGreen++;
                }

                if (curColor == BookColor.Red)
                {
                    _createdRed++;
                }

                return true;
            }

            return false;
        }

        void FixedUpdate()
        {
            // While paused the check is skipped, so a solved set fires its events once.
            if (_pause) return;

            foreach (var book in _books)
            {
                var found = book.GetComponent<BookController>().NearestFound;
                var curColor = book.GetComponent<BookController>().Color;
                if (found == true)
                {
                    if (curColor == BookColor.Blue)
                    {
                        _connectedBlue++;
                    }

                    if (curColor == BookColor.Green)
                    {
                        _connectedGreen++;
                    }

                    if (curColor == BookColor.Red)
                    {
                        _connectedRed++;
                    }
                }
            }

            // For each colour, the connected count must equal the created count minus one, or that
            // colour must be absent. Three blue books need exactly two reporting NearestFound, and
            // a colour with one book passes when none report it.
            if (_connectedBlue == _createdBlue - 1 || _createdBlue == 0)
            {
                if (_connectedRed == _createdRed - 1 || _createdRed == 0)
                {
                    if (_connectedGreen == _createdGreen - 1 || _createdGreen == 0)
                    {
                        var endTime = Time.time;
                        // A set that already passes within 0.3 s of creation raises
                        // onBadSetCreated instead of counting as a win.
                        if (endTime - _timeOfCreation < 0.3f) onBadSetCreated.Invoke();
                        else
                        {
                            onBooksConnected.Invoke();
                            // StartCoroutine runs PauseBeforeReset up to its first yield straight
                            // away, so _pause is set before the next physics step.
                            StartCoroutine(nameof(PauseBeforeReset));
                        }
                    }
                }
            }

            // Counts are rebuilt from scratch every step.
            _connectedBlue = 0;
            _connectedGreen = 0;
            _connectedRed = 0;
        }

        private IEnumerator PauseBeforeReset()
        {
            _pause = true;
            foreach (var book in _books)
            {
                var dragObject = book.GetComponent<DragObject>();
                dragObject.Pause();
            }

            yield return new WaitForSeconds(_booksConfig.pauseTime);

            onLevelCompleted.Invoke();
            _pause = false;
        }

        // The arrow points at a book of the first colour that has a pair to join.
        public bool TryGetPositionForArrow(out Vector3 position)
        {
            position = Vector3.zero;
            // Colours are tried in the order blue, green, red; the method returns false when no
            // colour has two or more books.
            if (_createdBlue > 1) position = FindBookPositionByColor(BookColor.Blue);
            else if (_createdGreen > 1) position = FindBookPositionByColor(BookColor.Green);
            else if (_createdRed > 1) position = FindBookPositionByColor(BookColor.Red);
            else return false;
            return true;
        }

        private Vector3 FindBookPositionByColor(BookColor color)
        {
            foreach (var book in _books)
            {
                if (book.GetComponent<BookController>().Color == color)
                {
                    return book.transform.position;
                }
            }

            // Returns the origin when no book has the colour.
            return new Vector3(0, 0, 0);
        }

        public void StopGame()
        {
            // Freezes dragging only; FixedUpdate keeps checking.
            foreach (var book in _books)
            {
                var dragObject = book.GetComponent<DragObject>();
                dragObject.Pause();
            }
        }
    }
}
