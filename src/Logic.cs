// The old dress-up room's logic: the girl's mood picture, 0 (sad) to 4 (happy),
// from the mood GlobalVariable keeps (0..100).
using UnityEngine;

public static class Logic
{
    public static int localMood { get { return Mathf.Min(GlobalVariable.Instance.Mood / 20, 4); } }
}
