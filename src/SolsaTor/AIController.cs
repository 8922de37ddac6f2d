/*
 * Plays the computer's turn and holds the on-board placement cursor. When table.humanTurn is false
 * and no move is running, Update starts ShowMovement. That coroutine picks a random legal Movement
 * and walks the cursor from cell (2, 2) one step at a time in x, then y, then rotation. It then
 * calls ApplyMove, which checks the move with the table, sends it through moveMade and resets the
 * cursor. The public Move, Rotate and Select methods change the same cursor, and figure 0 means no
 * figure is selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SolsaTor.FigureShape;

namespace SolsaTor
{
    public class AIController : MonoBehaviour
    {
        /// <summary>
        /// These four lists are indexed by figure number minus 1, one list per rotation, and must
        /// each be at least as long as figureSkinsCW0.
        /// </summary>
        public List<Transform> figureSkinsCW0;
        public List<Transform> figureSkinsCW90;
        public List<Transform> figureSkinsCW180;
        public List<Transform> figureSkinsCW270;
        public RectTransform border;
        public GameObject controlsHolder;

        public Action<Movement> moveMade;

        public PentaminoTable table;

        /// <summary>
        /// Set before the coroutine starts and cleared only in ApplyMove or when no moves exist, so
        /// at most one ShowMovement runs at a time.
        /// </summary>
        bool makingMove = false;

        /// <summary>
        /// The controls holder's RectTransform, placed on the board grid by UpdateDesktopPosition.
        /// </summary>
        RectTransform rectTransform;
        Movement movement;


        private void Awake()
        {
            rectTransform = controlsHolder.GetComponent<RectTransform>();

            // Создаём фигуру
            movement = new Movement();
            movement.position = new Vector2Int(2, 2);
            SelectFigure(0);

            UpdateDesktopPosition();
        }

        private void Update()
        {
            // Если ход есть, двигаемся
            if (table.humanTurn == false && makingMove == false)
            {
                // The flag is raised first so later frames of the same turn do not start a second
                // coroutine.
                makingMove = true;
                StartCoroutine(ShowMovement());
            } else if (table.humanTurn == true)
            {
                DisableControls();
            }
        }

        IEnumerator ShowMovement()
        {
            List<Movement> movements = table.GetPossibleMovements();
            // Нет движений - выходим.
            if (movements.Count == 0)
            {
                // Clearing the flag lets Update try again next frame while it is still not the
                // human's turn.
                makingMove = false;
                yield break;
            }

            Movement targetMovement = movements[UnityEngine.Random.Range(0, movements.Count)];

            yield return new WaitForSeconds(0.2f);

            // Выбираем фигурку с которой будем ходить
            movement = new Movement();
            movement.position = new Vector2Int(2, 2);
            SelectFigure(targetMovement.figure);
            UpdateDesktopPosition();
            ShowSelectedFigure();

            while (targetMovement.position.x != movement.position.x)
            {
                yield return new WaitForSeconds(0.4f);

                // The cursor moves one cell per 0.4 s toward the target without clamping. For
                // example, from x 2 to x 5 it visits 3, 4 and 5.
                movement.position.x += (int) Mathf.Sign(targetMovement.position.x - movement.position.x);
                ShowSelectedFigure();
                UpdateDesktopPosition();
            }
            while (targetMovement.position.y != movement.position.y)
            {
                yield return new WaitForSeconds(0.4f);
                
                movement.position.y += (int) Mathf.Sign(targetMovement.position.y - movement.position.y);
                ShowSelectedFigure();
                UpdateDesktopPosition();
            }
            while (targetMovement.rotation != movement.rotation)
            {
                yield return new WaitForSeconds(0.4f);

                // Adds 90 to the rotation's integer value and wraps at 360, so 270 becomes 0.
                movement.rotation = (RotationAngle) (((int) movement.rotation + 90) % 360);
                ShowSelectedFigure();
                UpdateDesktopPosition();
            }

            yield return new WaitForSeconds(0.4f);

            ApplyMove();
        }

        public void SelectFigure(int figure)
        {
            // Figure 0 hides the controls, and any other figure shows them.
            if (figure == 0)
            {
                DisableControls();
            } else
            {
                EnableControls();
            }

            movement.figure = figure;
            ShowSelectedFigure();
            UpdateDesktopPosition();
        }

        public void MoveLeft()
        {
            // Clamping to 0–7 keeps the cursor's origin cell on the 8×8 board. The figure's other
            // cells may still fall outside, which table.IsMovementPossible decides.
            movement.position.x = Mathf.Clamp(movement.position.x - 1, 0, 7);
            UpdateDesktopPosition();
        }

        public void MoveUp()
        {
            movement.position.y = Mathf.Clamp(movement.position.y - 1, 0, 7);
            UpdateDesktopPosition();
        }

        public void MoveRight()
        {
            movement.position.x = Mathf.Clamp(movement.position.x + 1, 0, 7);
            UpdateDesktopPosition();
        }

        public void MoveDown()
        {
            movement.position.y = Mathf.Clamp(movement.position.y + 1, 0, 7);
            UpdateDesktopPosition();
        }

        public void Rotate()
        {
            movement.rotation = (RotationAngle)(((int)movement.rotation + 90) % 360);
            UpdateDesktopPosition();
            ShowSelectedFigure();
        }

        public void ApplyMove()
        {
            // Если ход невозможен, игнорируем
            if (table.IsMovementPossible(movement) == false)
                return;

            if (moveMade != null)
            {
                moveMade(movement);
            }

            // Resetting to figure 0 at (2, 2) hides every skin and the controls until a new
            // selection.
            movement = new Movement();
            movement.position = new Vector2Int(2, 2);
            SelectFigure(0);

            makingMove = false;
        }

        public void EnableControls()
        {
            controlsHolder.SetActive(true);
        }

        public void DisableControls()
        {
            controlsHolder.SetActive(false);
        }

        void UpdateDesktopPosition()
        {
            int x = movement.position.x;
            int y = movement.position.y;
            // The board is 1157 UI units wide over 8 cells, about 144.6 per cell. y is negated
            // because rows grow downward while UI y grows upward. For example, x = 3 gives
            // 433.875.
            var borderSize = 1157f;
            int size = 8;
            rectTransform.anchoredPosition = new Vector3(
                x * borderSize / size,
                -y * borderSize / size,
                0
            );
        }

        void ShowSelectedFigure()
        {
            // Показываем выбранную фигуру
            for (int i = 0; i < figureSkinsCW0.Count; i++)
            {
                int f = movement.figure;
                RotationAngle angle = movement.rotation;
                figureSkinsCW0[i].gameObject.SetActive(i == f - 1 && angle == RotationAngle.CW0);
                figureSkinsCW90[i].gameObject.SetActive(i == f - 1 && angle == RotationAngle.CW90);
                figureSkinsCW180[i].gameObject.SetActive(i == f - 1 && angle == RotationAngle.CW180);
                figureSkinsCW270[i].gameObject.SetActive(i == f - 1 && angle == RotationAngle.CW270);
            }

            if (movement.figure == 0)
                return;

            // Выбираем границы
            List <Vector2Int> currentShape = GetShape(movement.figure, movement.rotation);
            int xMax = 0;
            int yMax = 0;
            for (int i = 0; i < currentShape.Count; i++)
            {
                xMax = Mathf.Max(currentShape[i].x, xMax);
                yMax = Mathf.Max(currentShape[i].y, yMax);
            }

            border.sizeDelta = new Vector2(144 * (xMax + 2), 144 * (yMax + 2));
        }
    }

}
