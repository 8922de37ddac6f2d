/*
 * Exposes the Text element of the name input to other components.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Core
{
    public class CanvasWindows : MonoBehaviour
    {
        public Text InputNameText;
    }
}
