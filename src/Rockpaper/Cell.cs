/*
 * A board cell object that knows its grid address and holds a reference to the Chip placed in it.
 */
using UnityEngine;

namespace Rockpaper
{
    public struct CellAddress
    {
        public int x;
        public int y;

        public CellAddress(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public class Cell : MonoBehaviour
    {
        public CellAddress address;
        public Chip chipInCell;
    }
}
