/*
 * Checks on each physics step whether a book of the same color sits just to the left of this one.
 * It casts a 2D ray to the left, over a distance scaled from its own collider width, and exposes
 * the result through NearestFound and ConnectedBook. Construct must supply the config before the
 * first FixedUpdate, because that method reads it.
 */
using UnityEngine;

namespace MiniGames.Books
{
    public class BookController : MonoBehaviour
    {
        [SerializeField]
        private BookColor _color;

        private BoxCollider2D _collider;

        private BooksConfig _config;
        private float _bookWidth;

        private bool _nearestFound;
        private GameObject _connectedBook;

        public BookColor Color
        {
            get
            {
                return _color;
            } 
        } 

        public bool NearestFound
        {
            get
            {
                return _nearestFound;
            }

            private set
            {
                _nearestFound = value;
            }
        }

        public GameObject ConnectedBook
        {
            get
            {
                return _connectedBook;
            }

            private set
            {
                _connectedBook = value;
            }
        }
        
        public void Construct(BooksConfig config)
        {
            _config = config;
        } 
        
        void Start()
        {
            _collider = gameObject.GetComponent<BoxCollider2D>();
            _bookWidth = _collider.size.x;
        }
        
        void FixedUpdate()
        {
            // Example: a collider 0.5 wide with maxDistancePercentToRaycast 1.2 casts a ray 0.6
            // units long.
            var distance = _bookWidth * _config.maxDistancePercentToRaycast;
            var hits = Physics2D.RaycastAll(transform.position, Vector2.left, distance);
            Debug.DrawLine(transform.position, transform.position - new Vector3(distance, 0, 0), UnityEngine.Color.green);

            // Cleared on every step, so a book that is moved away loses its link at the next
            // physics step.
            NearestFound = false;
            ConnectedBook = null;
            
            foreach (var hit in hits)
            {
                if (hit.collider != null && hit.collider != _collider)
                {
                    var bookController = hit.collider.gameObject.GetComponent<BookController>();

                    // A book already linked to this one is skipped, so two books do not both claim
                    // each other.
                    if (bookController != null && bookController.Color == Color && bookController.ConnectedBook != gameObject)
                    {
                        Debug.DrawLine(transform.position, transform.position - new Vector3(distance, 0, 0),
                            UnityEngine.Color.red);
                        NearestFound = true;
                        ConnectedBook = bookController.gameObject;
                        break;
                    }
                    
                    // Only the first hit other than this book's own collider is examined. A book
                    // of another color, or any other object, there ends the search with no link.
                    break;
                }
            }
        }
    }
}
