/*
 * One colored slot on a wave, filled by a flying note of the same color. SetCellColor shows the
 * background for the color, plus the fill overlay when filled. A collision either lets the note
 * pass, reports a clash, or reports a fill and shows it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rhytm
{
    public class LineCell : MonoBehaviour
    {
        /// <summary>
        /// Shared by all copies of one slot in a wave; CyclycWave fills and recolors cells by this
        /// id.
        /// </summary>
        public int id;
        [SerializeField] private List<GameObject> backgrounds;
        [SerializeField] private List<GameObject> fills;
        [SerializeField] private Transform fillsHolder;

        [HideInInspector] public System.Action collidedFilled;
        [HideInInspector] public System.Action<int> collidedEmpty;
        public System.Action<int> swipeLeft;
        public System.Action<int> swipeRight;

        private NoteColor cellColor;
        private bool filled;
        private bool dragging;

        public NoteColor CellColor
        {
            get { return cellColor; }
        }

        private void Awake()
        {
            // Applies the serialized starting color so that exactly one background is active
            // before the wave recolors the cell.
            SetCellColor(cellColor, false);
        }

        private void Update()
        {
            if (dragging)
            {
                if (Swipe.instance.SwipeLeft)
                {
                    dragging = false;
                }
                else if (Swipe.instance.SwipeRight)
                {
                    dragging = false;
                }
            }
        }

        private void OnMouseDown()
        {
            dragging = true;
        }

        private void OnMouseUp()
        {
            dragging = false;
        }

        public void Fill()
        {
            SetCellColor(cellColor, true);
        }

        public bool IsFilled()
        {
            return filled;
        }

        public void SetCellColor(NoteColor cellColor, bool filled)
        {
            this.filled = filled;
            this.cellColor = cellColor;
            for (int i = 0; i < backgrounds.Count; i++)
            {
                // The color's enum value is used as an index into both backgrounds and fills, so
                // the two lists must share one order, and fills needs at least as many entries as
                // backgrounds.
                backgrounds[i].SetActive(i == (int)cellColor);
                fills[i].SetActive(i == (int)cellColor && filled);
            }
        }

        private void OnCollisionEnter(Collision collision)
        {
            Debug.Log("Collision");
            NoteFlying n = collision.collider.GetComponent<NoteFlying>();

            // Four cases: filled with the same color, the note passes through; filled with a
            // different color, a clash is reported and the note is hidden; empty with the same
            // color, a fill is reported and the note is hidden; empty with a different color,
            // nothing happens and the note keeps flying.
            if (n.NoteColor == cellColor && filled)
            {
                return;
            }

            if (filled)
            {
                Debug.Log("Game Over");
                if (collidedFilled != null)
                {
                    collidedFilled();
                }
                collision.collider.gameObject.SetActive(false);
            }

            if (n.NoteColor == cellColor)
            {
                if (collidedEmpty != null)
                {
                    collidedEmpty(id);
                }
                SetCellColor(cellColor, true);
                collision.collider.gameObject.SetActive(false);
            }
        }
    }
}
