/*
 * A figure's clockwise turn in degrees; the next turn is ((int)r + 90) % 360.
 */
namespace SolsaTor
{
    public enum RotationAngle
    {
        CW0 = 0,
        CW90 = 90,
        CW180 = 180,
        CW270 = 270
    }
}
