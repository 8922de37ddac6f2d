/*
 * Rotates the multipliers and positions of three work buttons by day of the month, so the layout
 * changes daily and repeats every three days.
 */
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
        Vector3[] positions = new Vector3[3];

        for (int i = 0; i < 3; i++)
        {
            positions[i] = xTransforms[i].position;
        }

        for (int i = 0; i < 3; i++)
        {
            // Factors are 1, 1.5 and 2 by shifted index. On day 4 the shift is 1, giving 1.5, 2
            // and 1.
            buttonsWors[i].Factor = 1 + (ShiftedIndex(i) * 0.5f);
        }

        // Positions were copied first, so this rotation reads the original spots and not ones
        // already moved.
        if (ShiftedIndex(0) == 1)
        {
            xTransforms[0].position = positions[2];
            xTransforms[1].position = positions[0];
            xTransforms[2].position = positions[1];
        }

        if (ShiftedIndex(0) == 2)
        {
            xTransforms[0].position = positions[1];
            xTransforms[1].position = positions[2];
            xTransforms[2].position = positions[0];
        }
    }

    private int ShiftedIndex(int _input)
    {
        // Day % 3 is 0 to 2, so i + shift is at most 4 and one subtraction keeps the result in 0
        // to 2.
        int realInput = (_input + DateTime.Now.Day % 3);

        if (realInput >= 3)
        {
            realInput -= 3;
        }

        return realInput;
    }
}
