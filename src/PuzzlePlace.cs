/*
 * Holds a slot's target Id and, in Pit, the piece currently sitting in it.
 */
using UnityEngine;

public class PuzzlePlace : MonoBehaviour
{
    public GameObject Pit;
    public int Id;
}
