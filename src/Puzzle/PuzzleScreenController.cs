/*
 * Runs a picture sliding puzzle. InitLevel cuts a random texture into a slices by slices grid of
 * PuzzlePart tiles, shows it solved as a preview, then shuffles the tiles and starts the round.
 * Tile swipes come back to handlers that swap the tile with a neighbour, both in parts and on
 * screen. Each frame of a running round checks for a win or a timeout, moves the difficulty up or
 * down, and raises win or lose for the UI. Throughout, the first index of parts and the x of a
 * tile position are the horizontal column.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;

namespace Puzzle
{
    public class PuzzleScreenController : MonoBehaviour
    {
        [Header("Prefabs")]
        public RectTransform puzzlePartPrefab;

        [Header("Links")]
        public RectTransform puzzleHolder;

        [Header("Settings")]
        public List<Texture2D> puzzleTextures;
        public List<Difficulty> difficulties;

        public Action win;
        public Action lose;

        private int currentDifficulty = 0;
        private int slices;

        /// <summary>
        /// Indexed [column, row]. Each slot holds the tile now in that cell, and SwapParts keeps it
        /// in step with that tile's puzzleCurrentPosition.
        /// </summary>
        private PuzzlePart[,] parts;
        private float imageSize = 1000.0f;
        private float roundTimeout;
        private int reward;

        /// <summary>
        /// Marks the preview start while the preview is showing, then the round start once the
        /// tiles are shuffled.
        /// </summary>
        private float roundStartTime;
        private float startPreviewDuration = 7.0f;

        private bool roundStarted;

        private void Awake()
        {
            InitLevel();
        }

        private void Update()
        {
            if (roundStarted)
            {
                CheckWinConditions();
                CheckLoseConditions();
            }
        }

        /// <summary>
        /// During a round this is the seconds left and can go negative, e.g. roundTimeout 60 with
        /// 15 s elapsed gives 45. Otherwise it counts down the preview and stops at 0.
        /// </summary>
        public float GetGameTimeLeft()
        {
            if (roundStarted) return roundTimeout - (Time.time - roundStartTime);
            else return Mathf.Max(0, startPreviewDuration - (Time.time - roundStartTime));
        }

        public void RestartLevel()
        {
            StartCoroutine(InitLevel());
        }

        public IEnumerator InitLevel()
        {
            roundStartTime = Time.time;
            // On the very first call slices is still 0, so the loops skip the parts array that
            // doesn't exist yet; later calls use the previous grid size.
            DestroyOldParts();

            SetDifficulty(currentDifficulty);

			parts = new PuzzlePart[slices, slices];
			Texture2D texture = puzzleTextures[UnityEngine.Random.Range(0, puzzleTextures.Count)];

            for (int y = 0; y < slices; ++y)
            {
                for (int x = 0; x < slices; ++x)
                {
                    // Example: a 900 by 900 texture with 3 slices gives 300 by 300 tiles, and tile
                    // (2, 1) copies pixels starting at (600, 300).
                    Texture2D smallTexture = new Texture2D(texture.width / slices, texture.height / slices);
                    CopyRect(texture, smallTexture, new RectInt(texture.width / slices * y, texture.height / slices * x, smallTexture.width, smallTexture.height));

                    var puzzlePart = GameObject.Instantiate(puzzlePartPrefab, puzzleHolder);
                    SetPartPosition(puzzlePart, y, x);

                    var part = puzzlePart.GetComponent<PuzzlePart>();
                    part.SetTexture(smallTexture);

                    part.swipeLeft += OnPartSwipeLeft;
                    part.swipeRight += OnPartSwipeRight;
                    part.swipeUp += OnPartSwipeUp;
                    part.swipeDown += OnPartSwipeDown;

					part.puzzleCurrentPosition = new Vector2Int(y, x);
					part.puzzleRightPosition = new Vector2Int(y, x);

					parts[y, x] = part;
                }      
            }

            // The timer restarts after the preview, so roundTimeout counts only play time.
            yield return new WaitForSeconds(startPreviewDuration);
			roundStartTime = Time.time;

			ShuffleParts();
            roundStarted = true;
        }

        public int GetRewardAmount()
        {
            return reward;
        }

        public void SetDifficulty(int newDifficulty)
        {
            // Clamping absorbs the increments and decrements from wins and losses, e.g. losing at
            // index 0 leaves -1, which becomes 0 here.
            currentDifficulty = Mathf.Clamp(newDifficulty, 0, difficulties.Count - 1);
            slices = difficulties[currentDifficulty].slices;
            roundTimeout = difficulties[currentDifficulty].roundTimeout;
            reward = difficulties[currentDifficulty].reward;
        }

        private void CheckLoseConditions()
        {
            // This only fires when a lose handler is attached. Clearing roundStarted stops the
            // checks until the next InitLevel.
            if (Time.time - roundStartTime > roundTimeout && lose != null)
            {
                currentDifficulty--;// to off balance in game force player to act faster and make less mistakes in the end
                lose.Invoke();
                roundStarted = false;
            }
        }

        private void CheckWinConditions()
        {
            // Returns at the first misplaced tile, so the win path runs only when every tile sits
            // in its solved cell.
            for (int x = 0; x < slices; x++)
            {
                for (int y = 0; y < slices; y++)
                {
                    if (parts[x, y].puzzleCurrentPosition != parts[x, y].puzzleRightPosition)
                    {
                        return;
                    }
                }
            }

            currentDifficulty++;
            roundStarted = false;
            StartCoroutine(DelayedShowWinWindow());
        }

        private IEnumerator DelayedShowWinWindow()
        {
            // The finished picture stays on screen for two seconds before the win action runs.
            yield return new WaitForSeconds(2.0f);
            win?.Invoke();
        }

        private void DestroyOldParts()
        {
            for (int y = 0; y < slices; ++y)
            {
                for (int x = 0; x < slices; ++x)
                {
                    if (parts[y, x] != null)
                    {
						Destroy(parts[y, x].image.texture);
						Destroy(parts[y, x].gameObject);
                    }
                }
            }
        }

        private void ShuffleParts()
        {
            // Swaps every cell once with a random cell, slices squared swaps in all. Integer
            // Random.Range excludes its upper bound, so each target lies inside the grid.
            for (int y = 0; y < slices; ++y)
            {
                for (int x = 0; x < slices; ++x)
                {
					var currentPart = parts[y, x];

					Vector2Int posToSwap = new Vector2Int(UnityEngine.Random.Range(0, slices), UnityEngine.Random.Range(0, slices));
                    if (IsPosValid(posToSwap) == false) return;

                    var partToSwap = parts[posToSwap.x, posToSwap.y];
                    SwapParts(currentPart, partToSwap);
                }
            }
        }

        /// <summary>
        /// Left targets column x - 1, and an off-grid target is ignored, so a tile on the left edge
        /// stays put. Right uses x + 1, up y + 1 and down y - 1 the same way.
        /// </summary>
        private void OnPartSwipeLeft(PuzzlePart part)
        {
            var pos = part.puzzleCurrentPosition;
            var posToSwap = new Vector2Int(pos.x - 1, pos.y);
            if (IsPosValid(posToSwap) == false) return;

            var partToSwap = parts[posToSwap.x, posToSwap.y];
            SwapParts(part, partToSwap);
        }

        private void OnPartSwipeRight(PuzzlePart part)
        {
            var pos = part.puzzleCurrentPosition;
            var posToSwap = new Vector2Int(pos.x + 1, pos.y);
            if (IsPosValid(posToSwap) == false) return;

            var partToSwap = parts[posToSwap.x, posToSwap.y];
            SwapParts(part, partToSwap);
        }

        private void OnPartSwipeUp(PuzzlePart part)
        {
            var pos = part.puzzleCurrentPosition;
            var posToSwap = new Vector2Int(pos.x, pos.y + 1);
            if (IsPosValid(posToSwap) == false) return;

            var partToSwap = parts[posToSwap.x, posToSwap.y];
            SwapParts(part, partToSwap);
        }

        private void OnPartSwipeDown(PuzzlePart part)
        {
            var pos = part.puzzleCurrentPosition;
            var posToSwap = new Vector2Int(pos.x, pos.y - 1);
            if (IsPosValid(posToSwap) == false) return;

            var partToSwap = parts[posToSwap.x, posToSwap.y];
            SwapParts(part, partToSwap);
        }

        /// <summary>
        /// Exchanges two tiles in three places: their on-screen cells, their puzzleCurrentPosition
        /// and their parts slots. Swapping a tile with itself leaves all three unchanged.
        /// </summary>
        private void SwapParts(PuzzlePart first, PuzzlePart second)
        {
            var currentPos = first.puzzleCurrentPosition;
            var newPos = second.puzzleCurrentPosition;

			SetPartPosition(first.GetComponent<RectTransform>(), newPos.x, newPos.y);
			first.puzzleCurrentPosition = newPos;
            parts[newPos.x, newPos.y] = first;

			SetPartPosition(second.GetComponent<RectTransform>(), currentPos.x, currentPos.y);
			second.puzzleCurrentPosition = currentPos;
            parts[currentPos.x, currentPos.y] = second;
        }

        private bool IsPosValid(Vector2Int pos)
        {
            if (pos.x < 0) return false;
            if (pos.x > slices - 1) return false;
            if (pos.y < 0) return false;
            if (pos.y > slices - 1) return false;
            return true;
        }

        private void CopyRect(Texture2D source, Texture2D dest, RectInt rect)
        {
            // SetPixels fills the whole destination, so the rectangle has to match the destination
            // size. Apply uploads the new pixels.
            var allPixels = source.GetPixels(rect.x, rect.y, rect.width, rect.height);
            dest.SetPixels(allPixels);
            dest.Apply();
        }
        
        private void SetPartPosition(RectTransform part, int x, int y)
        {
			// Tiles are drawn at 98% of the cell size, which leaves a gap. With 3 slices, cells
			// are 333.3 units apart and 326.7 units wide.
			float borderSize = imageSize * 0.98f;

            part.anchoredPosition = new Vector2(imageSize / slices * x, imageSize / slices * y);
            part.sizeDelta = new Vector2(borderSize / slices, borderSize / slices);
        }
    }
}
