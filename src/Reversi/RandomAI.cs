/*
 * Picks a random legal move for the side to move; with none it returns the default Point (0, 0),
 * which looks like a real cell.
 */
using UnityEngine;

namespace Reversi
{
    class RandomAI
    {
        public Point MakeDecision(GameController gameController)
        {
            var possibleMoves = gameController.board.GetPossibleMoves(gameController.currentPlayer);
            if (possibleMoves.Count == 0)
                return new Point();

            return possibleMoves[UnityEngine.Random.Range(0, possibleMoves.Count)];
        }
    }
}
