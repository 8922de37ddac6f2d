/*
 * Measures how loud the attached AudioSource is each frame as the mean absolute value of its
 * latest 256 output samples from channel 0, and keeps the result in Volume.
 */
using UnityEngine;

public class CurrentVolume : MonoBehaviour
{


    public float Volume = new float();

    [SerializeField]
    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        Volume = GetCurrentVolume();
    }

    private float GetCurrentVolume()
    {
        float[] soundArray = new float[256];
        var cacheVolume = 0f;
        audioSource.GetOutputData(soundArray, 0);

        foreach (float volume in soundArray)
        {
            cacheVolume += Mathf.Abs(volume);
        }

        return cacheVolume / 256;
    }
}
