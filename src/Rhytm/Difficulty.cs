/*
 * One difficulty level, holding a color weight list for each row of waves; an empty list means
 * that row's wave is not created.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rhytm
{
    [System.Serializable]
    public class Difficulty
    {
        [Tooltip("Не обязательно, это поле для удобства")]
        public string difficultyName;
        public List<ColorSpawnChance> topChances;
        public List<ColorSpawnChance> middleChances;
        public List<ColorSpawnChance> bottomChances;
    }
}
