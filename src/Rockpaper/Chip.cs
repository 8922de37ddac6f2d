// The piece that a Rockpaper Cell holds.
using UnityEngine;

namespace Rockpaper
{
    public class Chip : MonoBehaviour
    {
    }
}
