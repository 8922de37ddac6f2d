// Stands in for the piece a Rockpaper Cell holds.
using UnityEngine;

namespace Rockpaper
{
    public class Chip : MonoBehaviour
    {
    }
}
