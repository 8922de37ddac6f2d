/*
 * Component with no fields and an empty Start, so it does nothing.
 */
using UnityEngine;

namespace Puzzle
{
    public class WindowSizeScript : MonoBehaviour
    {
        void Start()
        {
        }
    }
}
