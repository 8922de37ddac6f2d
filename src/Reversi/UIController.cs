using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Reversi
{
    public class UIController : MonoBehaviour
    {
        SmartAI aiPlayer = new SmartAI();
        public GameObject uiChip;
        public GameController gameController;

        public UIChip[,] uiBoard;

        public Text whitesCount;
        public Text blacksCount;

        public Action win;
        public Action lose;
        
        [Tooltip("Сколько надо чипсов за одно очко настроения")]
        public int chipsForHeart;

        // Индикатор текущего игрока
        private UIChip currentUser;

        float cooldownDuration = 2f;
        float lastMoveTime;
        

        private void Start()
        {
            // Ставим индикатор текущего игрока
            currentUser = Instantiate(uiChip).GetComponent<UIChip>();
            currentUser.transform.position = new Vector3(-0.64f, 4.23f, -1);
            currentUser.position = new Point(-1, -1);

            //Начало игровой доски
            uiBoard = new UIChip[gameController.BoardSize, gameController.BoardSize];

            // Создадим 8 на 8
            for (int u = 0; u < gameController.BoardSize; u++)
            {
                for (int v = 0; v < gameController.BoardSize; v++)
                {
                    GameObject go = Instantiate(uiChip, transform);
                    go.name = "Chip_" + v + "_" + u;

                    UIChip chip = go.GetComponent<UIChip>();
                    chip.position = new Point(v, u);

                    chip.SetChipType(gameController.board[v, u], false);

                    go.transform.position = new Vector3(v * 0.85f - 2.98f, -u * 0.85f + 2.98f, -1);

                    uiBoard[v, u] = chip;
                }
            }

            UpdateUIBoard();
        }

        private void Update()
        {
            // Проверяем, есть ли возможные ходы для текущего игрока
            if (!gameController.HavePossibleMoves())
            {
                gameController.SwitchActingSide();
                UpdateUIBoard();
            }

            // Если ходов нет, заканчиваем игру
            if (!gameController.HavePossibleMoves())
            {
                EndGame();
                return;
            }

            // Обработка хода
            if (gameController.currentPlayer == ChipType.WHITE)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                    if (Physics.Raycast(ray, out RaycastHit hit))
                    {
                        UIChip chip = hit.collider.GetComponent<UIChip>();
                        if (chip != null && chip.PossibleMove)
                        {
                            Point currentPosition = chip.position;

                            // Обновляем доску
                            gameController.MakeMove(currentPosition);

                            lastMoveTime = Time.time;

                            UpdateUIBoard();
                        }
                    }
                }
            }
            else
            {
                if (Time.time - lastMoveTime > cooldownDuration)
                {
                    // Если доступен ход, делаем выбор
                    var aiMove = aiPlayer.MakeDecision(gameController);

                    // Обновляем доску
                    gameController.MakeMove(aiMove);

                    lastMoveTime = Time.time;

                    UpdateUIBoard();
                }
            }
        }

        // Считаем награду по количеству белых чипов игрока
        public int GetRewardAmount()
        {
            int whitechips = gameController.board.WhiteCount;

            // Возвращаем количество очков настроения
            return whitechips / chipsForHeart;
        }

        // Перезапустить доску
        public void RestartLevel()
        {
            // Очищаем доску и ставим текущий ход тем, кто начинает
            gameController.ResetGame();
            enabled = true;

            // Обновляем графику
            UpdateUIBoard();
        }

        // Конец игры
        private void EndGame()
        {
            // Ход начинается игроком
            gameController.currentPlayer = ChipType.WHITE;
            enabled = false;

            int whitechips = gameController.board.WhiteCount;
            int blackchips = gameController.board.BlackCount;

            // Тут белые - игрок, и в случае победы ставят Action, обработанный в классе UI, и выдаются награды за игру
            if (whitechips >= blackchips)
            {
                // Начисляем награду в тройном размере
                ControllerSaveLove.AddLove(3 * whitechips / chipsForHeart);

                // Обработка события победы
                win();
            }
            else
            {
                // Обработка поражения
                lose();
            }
        }

        private void UpdateUIBoard()
        {
            currentUser.SetChipType(gameController.currentPlayer);

            // Получаем список возможных ходов для текущего игрока
            var possibleMoves = gameController.board.GetPossibleMoves(gameController.currentPlayer);

            // Обновляем представление для каждой клетки на доске
            for (int i = 0; i < gameController.BoardSize; i++)
            {
                for (int j = 0; j < gameController.BoardSize; j++)
                {
                    bool possibleMove = possibleMoves.Any(point => point.x == j && point.y == i);
                    possibleMove = possibleMove && gameController.currentPlayer == ChipType.WHITE;

                    uiBoard[j, i].SetChipType(gameController.board[j, i], possibleMove);
                }
            }

            // Обновляем текст с количеством фишек и их типами
            int whitechips = gameController.board.WhiteCount;
            int blackchips = gameController.board.BlackCount;

            whitesCount.text = whitechips.ToString();
            blacksCount.text = blackchips.ToString();
        }
    }
}
