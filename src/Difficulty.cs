using System;
using UnityEngine;

[Serializable]
public class Difficulty
{
    public int slices = 3;
    public float roundTimeout = 60;
    public int reward = 1;
}
