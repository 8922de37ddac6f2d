/*
 * Moves a row of LineCell objects sideways in a loop and manages their colors and filled state.
 * SetDifficulty builds a weighted color pool and colors the cells. Cell events come back here: a
 * matched note fills every cell that shares the hit id, a clash is passed on through collided, and
 * swipes swap color and fill between neighbouring ids.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rhytm
{
    public class CyclycWave : MonoBehaviour
    {
        public float cycleLength;
        public float speed;
        public bool swipeAllowed;
        public List<LineCell> cells;

        public System.Action collided;
        public System.Action filled;

        /// <summary>
        /// Highest cell id found in Awake; swipes treat ids as the range 0 to maxId and wrap around
        /// at its ends.
        /// </summary>
        private int maxId;

        private List<NoteColor> colors = new List<NoteColor>();
        private float currentPosition;

        private void Awake()
        {
            for (int i = 0; i < cells.Count; i++)
            {
                LineCell c = cells[i];
                c.collidedEmpty += OnFilled;
                c.collidedFilled += OnCollided;
                c.swipeLeft += OnSwipeLeft;
                c.swipeRight += OnSwipeRight;

                if (c.id > maxId)
                {
                    maxId = c.id;
                }
            }
        }

        void Update()
        {
            // speed is in units per 60 Hz frame, so it is scaled by deltaTime times 60. For
            // example, speed 0.05 moves 3 units per second, and with cycleLength 10 the position
            // wraps back to 0 after about 3.3 seconds. Only x is overwritten, and it starts from
            // 0.
            currentPosition = (currentPosition + speed * Time.deltaTime * 60) % cycleLength;
            transform.position = new Vector3(currentPosition, transform.position.y, transform.position.z);
        }


        public void RandomizeColor()
        {
            // Only ids 0 through 5 get a color here; each id draws one color, shared by all cells
            // with that id.
            for (int i = 0; i < 6; i++)
            {
                SetRandomColor(i);
            }
        }

        public bool IsFilled()
        {
            // Starts true, so a wave with no cells counts as filled.
            bool isFilled = true;

            for (int i = 0; i < cells.Count; i++)
            {
                LineCell c = cells[i];
                isFilled = isFilled && c.IsFilled();
            }

            return isFilled;
        }

        public void SetDifficulty(List<ColorSpawnChance> colorChances)
        {
            // The pool holds repeats. Weights red 3 and blue 1 give four entries, so each id draws
            // red with a 75% chance; a weight of 0 adds nothing. An empty pool leaves the cell
            // colors unchanged.
            colors.Clear();

            for (int i = 0; i < colorChances.Count; i++)
            {
                for (int j = 0; j < colorChances[i].weight; j++)
                {
                    colors.Add(colorChances[i].color);
                }
            }

            RandomizeColor();
        }

        private void OnCollided()
        {
            if (collided != null)
            {
                collided();
            }
        }

        private void OnSwipeRight(int id)
        {
            if (!swipeAllowed) return;

            // State is read through cells[id], so the first maxId+1 entries of cells must be in id
            // order. The two ids swap both color and fill; with maxId 5, id 5 swaps with id 0.
            bool currentCellIsFilled = cells[id].IsFilled();
            NoteColor currentNoteColor = GetNoteColorById(id);

            int nextId = (id + 1) % (maxId + 1);

            bool nextCellIsFilled = cells[nextId].IsFilled();
            NoteColor nextNoteColor = GetNoteColorById(nextId);

            SetColor(id, nextNoteColor, nextCellIsFilled);
            SetColor(nextId, currentNoteColor, currentCellIsFilled);
        }

        private void OnSwipeLeft(int id)
        {
            if (!swipeAllowed) return;
            bool currentCellIsFilled = cells[id].IsFilled();
            NoteColor currentNoteColor = GetNoteColorById(id);

            // Adding maxId is the same as subtracting one modulo maxId+1, but never goes negative:
            // with maxId 5, id 0 gives 5 and id 3 gives 2.
            int previousId = (id + maxId) % (maxId + 1);

            bool previousCellIsFilled = cells[previousId].IsFilled();
            NoteColor previousNoteColor = GetNoteColorById(previousId);

            SetColor(id, previousNoteColor, previousCellIsFilled);
            SetColor(previousId, currentNoteColor, currentCellIsFilled);
        }

        private NoteColor GetNoteColorById(int id)
        {
            return cells[id].CellColor;
        }

        /// <summary>
        /// Every cell carrying the hit id is filled, not just the one that was struck; then the
        /// controller is told so it can check for a win.
        /// </summary>
        private void OnFilled(int id)
        {
            Debug.Log("Filled:" + id);

            for (int i = 0; i < cells.Count; i++)
            {
                LineCell c = cells[i];
                if (c.id == id)
                {
                    c.Fill();
                }
            }

            if (filled != null)
            {
                filled();
            }
        }

        private void SetRandomColor(int id)
        {
            if (colors.Count > 0)
            {
                NoteColor noteColor = colors[Random.Range(0, colors.Count)];

                for (int i = 0; i < cells.Count; i++)
                {
                    LineCell c = cells[i];
                    if (c.id == id)
                    {
                        c.SetCellColor(noteColor, false);
                    }
                }
            }
        }

        private void SetColor(int id, NoteColor noteColor, bool filled)
        {
            for (int i = 0; i < cells.Count; i++)
            {
                LineCell c = cells[i];
                if (c.id == id)
                {
                    c.SetCellColor(noteColor, filled);
                }
            }
        }
    }
}
