/*
 * A candidate cell with its search rank; SmartAI uses x = -1 to mean that no move has been chosen
 * yet.
 */
namespace Reversi
{
    struct ComputerMove
    {
        public int x;
        public int y;
        public int rank;

        public ComputerMove(int x, int y)
        {
            this.x = x;
            this.y = y;
            rank = 0;
        }
    }
}
