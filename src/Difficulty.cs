using System;
using UnityEngine;

[Serializable]
public class Difficulty
{
    public int slices = 3;
    public float roundTimeout = 60;
    public int reward = 1;
    // Sushi: pairs on the board, seconds they are shown, mistakes allowed
    public int dishes = 3;
    public float showTimeout = 3;
    public int availablePenalties = 2;
}
