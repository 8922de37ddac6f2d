/*
 * Chooses a move by depth-limited minimax search with alpha-beta cut-offs. Ranks are scored from
 * White's side, and (int)color acts as a sign, so each side prefers ranks that are larger once
 * multiplied by it. Leaf positions are scored by weighted disc, frontier, mobility, stability and
 * forfeit terms, and finished games by values near ±maxRank that outweigh any heuristic.
 */
using System.Linq;

namespace Reversi
{
    class SmartAI
    {
        /// <summary>
        /// At -1 the move is random when one exists; 0 to 3 select weight sets, and the search
        /// looks difficulty + 1 plies ahead.
        /// </summary>
        public int difficulty;

        /// <summary>
        /// Sits 64 below int.MaxValue, so adding an 8×8 board's disc difference to maxRank cannot
        /// overflow.
        /// </summary>
        private const int maxRank = int.MaxValue - 64;
        private int forfeitWeight = 2;
        private int frontierWeight = 1;
        private int mobilityWeight = 0;
        private int stabilityWeight = 3;
        private int lookAheadDepth;

        public Point MakeDecision(GameController gameController)
        {
            if (difficulty == -1)
            {
                var possibleMoves = gameController.board.GetPossibleMoves(gameController.currentPlayer);
                if (possibleMoves.Count != 0)
                    return possibleMoves[UnityEngine.Random.Range(0, possibleMoves.Count)];
            }

            SetAIParameters();

            int alpha = -int.MaxValue;
            int beta = int.MaxValue;

            // The bounds are passed crosswise, so inside GetBestMove alpha starts at int.MaxValue
            // as White's ceiling and beta at -int.MaxValue as Black's floor.
            ComputerMove bestMove = GetBestMove(gameController.board, gameController.currentPlayer, 1, beta, alpha);

            return new Point(bestMove.x, bestMove.y);
        }

        private void SetAIParameters()
        {
            switch (difficulty)
            {
                case 0:
                    forfeitWeight = 2; frontierWeight = 1; mobilityWeight = 0; stabilityWeight = 3;
                    break;
                case 1:
                    forfeitWeight = 3; frontierWeight = 1; mobilityWeight = 0; stabilityWeight = 5;
                    break;
                case 2:
                    forfeitWeight = 7; frontierWeight = 2; mobilityWeight = 1; stabilityWeight = 10;
                    break;
                case 3:
                    forfeitWeight = 35; frontierWeight = 10; mobilityWeight = 5; stabilityWeight = 50;
                    break;
                default:
                    forfeitWeight = 0; frontierWeight = 0; mobilityWeight = 0; stabilityWeight = 0;
                    break;
            }
            lookAheadDepth = difficulty + 1;
        }

        private ComputerMove GetBestMove(Board board, ChipType color, int depth, int alpha, int beta)
        {
            ComputerMove bestMove = new ComputerMove(-1, -1);
            // Starts at the worst rank for the side to move; with no legal moves the loop is
            // skipped and (-1, -1) is returned with this rank.
            bestMove.rank = -(int)color * maxRank;

            var possibleMoves = board.GetPossibleMoves(color);
            int mobilityCount = possibleMoves.Count;

            System.Random rnd = new System.Random();
            // Shuffling makes the choice among equally ranked moves random, since only a strictly
            // better rank replaces the best move.
            possibleMoves = possibleMoves.OrderBy(item => rnd.Next()).ToList();
            for (int i = 0; i < possibleMoves.Count; ++i)
            {
                ComputerMove newMove = new ComputerMove(possibleMoves[i].x, possibleMoves[i].y);

                Board newBoard = board.Clone();
                newBoard.MakeMove(color, newMove.x, newMove.y);

                int discDifference = newBoard.WhiteCount - newBoard.BlackCount;

                ChipType opponent = Board.OppositeChip(color);
                int forfeit = 0;
                bool gameOver = false;
                var opponentMoves = newBoard.GetPossibleMoves(opponent);
                // If the opponent cannot reply, the mover gets a forfeit bonus signed by its
                // colour and moves again; if neither side can move, the game is over.
                if (opponentMoves.Count == 0)
                {
                    forfeit = (int)color;
                    opponent = Board.OppositeChip(opponent);
                    if (newBoard.GetPossibleMoves(opponent).Count == 0)
                    {
                        gameOver = true;
                    }
                }

                if (gameOver || depth >= lookAheadDepth)
                {
                    if (gameOver)
                    {
                        // Final positions rank beyond any heuristic score: White 40 to Black 24
                        // gives maxRank + 16, and a draw gives 0.
                        if (discDifference < 0)
                            newMove.rank = -maxRank + discDifference;
                        else if (discDifference > 0)
                            newMove.rank = maxRank + discDifference;
                        else
                            newMove.rank = 0;
                    }
                    else
                    {
                        // At difficulty 2 with no forfeit, Black frontier 6, White frontier 4,
                        // equal mobility, White safe 3, Black safe 1 and a disc lead of 4, the
                        // rank is 2 × 2 + 0 + 10 × 2 + 4 = 28.
                        newMove.rank = forfeitWeight * forfeit
                                    + frontierWeight * (newBoard.BlackFrontierCount - newBoard.WhiteFrontierCount)
                                    + mobilityWeight * (int)color * (mobilityCount - opponentMoves.Count)
                                    + stabilityWeight * (newBoard.WhiteSafeCount - newBoard.BlackSafeCount)
                                    + discDifference;
                    }
                }
                else
                {
                    newMove.rank = GetBestMove(newBoard, opponent, depth + 1, alpha, beta).rank;
                    // The forfeit bonus goes only to non-final ranks, so a decisive result keeps
                    // its magnitude.
                    if (forfeit != 0 && System.Math.Abs(newMove.rank) < maxRank)
                        newMove.rank += forfeitWeight * forfeit;

                    if (color == ChipType.WHITE && newMove.rank > beta)
                    {
                        beta = newMove.rank;
                    }
                    if (color == ChipType.BLACK && newMove.rank < alpha)
                    {
                        alpha = newMove.rank;
                    }
                }

                // If White's rank tops the ceiling that Black already holds higher up, Black will
                // avoid this line, so the search returns at once with the rank clamped to that
                // bound; the Black case mirrors this.
                if (color == ChipType.WHITE && newMove.rank > alpha)
                {
                    newMove.rank = alpha;
                    return newMove;
                }
                if (color == ChipType.BLACK && newMove.rank < beta)
                {
                    newMove.rank = beta;
                    return newMove;
                }

                if (bestMove.x < 0)
                    bestMove = newMove;
                else if ((int)color * newMove.rank > (int)color * bestMove.rank)
                    bestMove = newMove;
            }

            return bestMove;
        }
    }
}
