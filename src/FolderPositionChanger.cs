/*
 * Moves the three folder transforms around at random, so the drop zones change places between
 * levels.
 */
using UnityEngine;

public class FolderPositionChanger : MonoBehaviour {

    [SerializeField]
    private Transform[] folders;

    public void ChangePositions()
    {
        Vector3 pos0 = folders[0].position;
        Vector3 pos1 = folders[1].position;
        Vector3 pos2 = folders[2].position;

        // Either shifts all three positions one place (folder 0 takes folder 2's spot and so on),
        // or swaps folders 0 and 1 and leaves folder 2 where it is.
        if (Random.value < 0.5f)
        {
            folders[0].position = pos2;
            folders[1].position = pos0;
            folders[2].position = pos1;
        }
        else
        {
            folders[0].position = pos1;
            folders[1].position = pos0;
            folders[2].position = pos2;
        }
    }
}
