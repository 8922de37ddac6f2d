/*
 * A pair of board coordinates; the default value is (0, 0).
 */
namespace Reversi
{
    [System.Serializable]
    public struct Point
    {
        public int x;
        public int y;

        public Point(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
