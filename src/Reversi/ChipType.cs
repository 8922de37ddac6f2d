/*
 * A cell's disc. The values act as signs (White +1, Black -1); the animator's 3 marks a legal move.
 */
namespace Reversi
{
    public enum ChipType
    {
        NONE = 0,
        WHITE = 1,
        BLACK = -1
    }
}
