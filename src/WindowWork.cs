using System;
using UnityEngine;

public class WindowWork : MonoBehaviour
{
    [SerializeField]
    private ButtonWork[] buttonsWors;

    [SerializeField]
    private Transform[] xTransforms;

    private void Start()
    {
        Vector3[] vector = new Vector3[3];

        for (int i = 0; i < 3; i++)
        {
            vector[i] = xTransforms[i].position;
        }

        for (int i = 0; i < 3; i++)
        {
            buttonsWors[i].Factor = 1 + (index(i) * 0.5f);
        }

        if (index(0) == 1)
        {
            xTransforms[0].position = vector[2];
            xTransforms[1].position = vector[0];
            xTransforms[2].position = vector[1];
        }

        if (index(0) == 2)
        {
            xTransforms[0].position = vector[1];
            xTransforms[1].position = vector[2];
            xTransforms[2].position = vector[0];
        }
    }

    private int index (int _input)
    {
        int realInput = (_input + DateTime.Now.Day % 3);

        if (realInput >= 3)
        {
            realInput -= 3;
        }

        return realInput;
    }
}
