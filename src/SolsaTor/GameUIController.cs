/*
 * Owns the PentaminoTable and gives the same instance to the player and AI controllers. Both send
 * finished moves through OnMoveMade to SetSlot, which adds the figure's prefab to the board,
 * positions and rotates it, and records the move in the table. SetSlot then hides the figure's
 * tray marker and raises lose if no moves remain on the human's turn, or win otherwise.
 * RestartLevel clears placed figures and swaps in a new table for both controllers. NextLevel
 * first raises level, which sets the reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SolsaTor
{
    public class GameUIController : MonoBehaviour
    {
        public List<RectTransform> slotPrefabs;
        public Transform slotsHolder;
        public PlayerControls playerControls;
        public AIController aiController;
        public List<GameObject> emptySlots;

        [SerializeField]
        int level;

        public Action win;
        public Action lose;

        PentaminoTable table;

        private void Awake()
        {
            table = new PentaminoTable();
        }

        private void Start()
        {
            InitEmptySlots();

            playerControls.moveMade += OnMoveMade;
            playerControls.table = table;

            aiController.moveMade += OnMoveMade;
            aiController.table = table;
        }


        // Устанавливает определённую фигуру, отображает её
        // На игровом поле
        public void SetSlot(Movement movement)
        {
            // Устанавливаем префаб
            RectTransform slot = Instantiate(slotPrefabs[movement.figure - 1], slotsHolder);
            slot.name = "Figure_" + movement.figure;

            // Устанавливаем его позицию
            SetDesktopPosition(slot, movement.position.x, movement.position.y);

            // Устанавливаем его поворот
            slot.GetComponent<DesktopSlot>().SetRotation(movement.rotation);

            // Делаем ход в таблице
            table.MakeMove(movement);

            // После этого определяем, остались ли ходы
            HideEmptySlot(movement.figure);
            // Counted after MakeMove so that the new figure is taken into account.
            int possibleMovesCount = table.GetPossibleMovements().Count;
            Debug.Log("Possible moves:" + possibleMovesCount);

            if (possibleMovesCount == 0) {
                if (table.humanTurn)
                    // Игрок проиграл
                    lose();
                else
                    // Игрок победил
                    win();
            }
        }

        public int GetRewardAmount()
        {
            // For example, level 0 pays 10 and level 3 pays 25.
            return 5 * level + 10;
        }

        public void NextLevel()
        {
            level ++;
            RestartLevel();
        }

        public void RestartLevel()
        {
            // Убираем все фигуры с экрана
            foreach (Transform child in slotsHolder)
                Destroy(child.gameObject);

            // Включаем пустые метки слотов
            for (int i = 0; i < 12; i++)
                emptySlots[i].SetActive(true);

            // Создаём новую таблицу
            table = new PentaminoTable();
            // The controllers would otherwise keep the previous table.
            playerControls.table = table;
            aiController.table = table;
        }

        public void HideEmptySlot(int figure)
        {
            emptySlots[figure-1].SetActive(false);
        }

        public void SelectFigure(int figure)
        {
            // Selection is ignored while the AI is moving.
            if (table.humanTurn)
            {
                playerControls.SelectFigure(figure);
            }
        }

        void InitEmptySlots()
        {
            for (int i = 0; i < emptySlots.Count; i++)
            {
                // Clicks register only where the sprite's alpha is at least 0.2, so transparent
                // parts of the tray images pass through.
                emptySlots[i].GetComponent<Image>().alphaHitTestMinimumThreshold = 0.2f;
            }
        }

        void SetDesktopPosition(RectTransform image, int x, int y)
        {
            // Same cell mapping as AIController.UpdateDesktopPosition, so placed figures line up
            // with the cursor.
            var borderSize = 1157f;
            int size = 8;
            image.anchoredPosition = new Vector3(
                x * borderSize / size,
                -y * borderSize / size,
                0
            );
        }


        // Обработчик события хода
        void OnMoveMade(Movement movement)
        {
            SetSlot(movement);
        }
    }
}
