/*
 * Pairs a note color with an integer weight; CyclycWave adds that color to its random pool as many
 * times as the weight.
 */
using UnityEngine;

namespace Rhytm
{
    [System.Serializable]
    public class ColorSpawnChance
    {
        [Tooltip("Если цвета нет в списке, то его не будет и на соответствующей линии")]
        public NoteColor color;
        [Range(0, 100)][Tooltip("Чем выше этот параметр - тем выше шанс его выпадения, если 0, то не выпадет никогда")]
        public int weight = 1;
    }
}
