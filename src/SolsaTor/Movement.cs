/*
 * One placement: a figure number (callers use 0 for none and 1–12 for figures), the board cell of
 * the shape's origin, and a rotation. It is a struct, so each assignment or event argument is a
 * copy.
 */
using UnityEngine;

namespace SolsaTor
{
    public struct Movement
    {
        public int figure;
        public Vector2Int position;
        public RotationAngle rotation;

        public Movement(int figure, int x, int y, RotationAngle rotation)
        {
            this.figure = figure;
            this.position = new Vector2Int(x, y);
            this.rotation = rotation;
        }
    }
}
