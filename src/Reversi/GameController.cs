/*
 * Holds the 8×8 board and whose turn it is; White moves first, and MakeMove plays a disc for the
 * current player and then hands the turn to the other colour.
 */
using UnityEngine;

namespace Reversi
{
    public class GameController : MonoBehaviour
    {
        public ChipType currentPlayer = ChipType.WHITE;
        public Board board;

        int boardSize = 8;
        public int BoardSize
        {
            get { return boardSize; }
        }

        void Awake()
        {
            ResetGame();
        }

        /// <summary>
        /// Callers can pair this with SwitchActingSide to pass a turn when the side to move has no
        /// legal move.
        /// </summary>
        public bool HavePossibleMoves()
        {
            return board.GetPossibleMoves(currentPlayer).Count != 0;
        }

        public void ResetGame()
        {
            board = new Board(boardSize);
            currentPlayer = ChipType.WHITE;
        }

        public void MakeMove(Point position)
        {
            MakeMove(position.x, position.y);
        }

        public void MakeMove(int x, int y)
        {
            board.MakeMove(currentPlayer, x, y);
            SwitchActingSide();
        }

        public void SwitchActingSide()
        {
            currentPlayer = Board.OppositeChip(currentPlayer);
        }
    }
}
