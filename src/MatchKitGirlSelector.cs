/*
 * Picks the girl image once at Start: the happy image when the last selected puzzle level is 15 or
 * higher, the normal image otherwise.
 */
using UnityEngine;
using GameVanilla.Game.Common;

public class MatchKitGirlSelector : MonoBehaviour
{
    [SerializeField] private GameObject normal;
    [SerializeField] private GameObject happy;
    
    private void Start()
    {
        SetGirl();
    }

    private void SetGirl()
    {        
        PuzzleMatchManager puzzleMatchManager = FindObjectOfType<PuzzleMatchManager>();
        bool isHappy = puzzleMatchManager.lastSelectedLevel >= 15;
        happy.SetActive(isHappy);
        normal.SetActive(!isHappy);
    }    
}
