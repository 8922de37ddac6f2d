/*
 * A board cell plus a step direction; MovePointForward advances one step, so (3, 3) with direction
 * (1, -1) becomes (4, 2).
 */
namespace Reversi
{
    [System.Serializable]
    public struct DirectedPoint
    {
        public int originX;
        public int originY;
        public int directionX;
        public int directionY;

        public DirectedPoint(int originX, int originY, int directionX, int directionY)
        {
            this.originX = originX;
            this.originY = originY;
            this.directionX = directionX;
            this.directionY = directionY;
        }

        public void MovePointForward()
        {
            originX += directionX;
            originY += directionY;
        }
    }
}
