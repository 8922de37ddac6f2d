/*
 * Puts one sprite set from the serialized list onto the scene's renderers, then makes ten random
 * Mix calls over the PicturePart components on those renderers.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PictureParts
{
    public Sprite[] Parts = new Sprite[4];
}

public class PictureController : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer[] PartsInScene;
    [SerializeField]
    private List<PictureParts> pictureParts;

    private List<int> partIds = new List<int>();

    public void GenerateLevel(int num)
    {
        GeneratePicture(num);
        for (int j = 0; j < 10; j++)
        {
            Mix();
        }
    }

    public void GeneratePicture(int num)
    { 
        int partIndex = 0;
        foreach (SpriteRenderer partRenderer in PartsInScene)
        {
            // num wraps by modulo, so num 7 with 3 sets picks set 1; renderer k takes sprite k, so
            // no set may hold fewer sprites than there are renderers.
            partRenderer.sprite = pictureParts[num % pictureParts.Count].Parts[partIndex];
            partIndex++;
        }
    }

    private void Mix()
    {
        // Integer Random.Range excludes its maximum, so both indices are valid; i and j may be
        // equal.
        int i = UnityEngine.Random.Range(0, PartsInScene.Length);
        int j = UnityEngine.Random.Range(0, PartsInScene.Length);
        PartsInScene[i].GetComponent<PicturePart>().ChangeToPart(PartsInScene[j].GetComponent<PicturePart>().MyPlace.transform);
    }
}
