/*
 * Visual for a placed figure: one child object per rotation, of which SetRotation leaves at most
 * one active. Awake collects the direct children in sibling order, so the prefab needs at least
 * four children ordered CW0, CW90, CW180, CW270.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolsaTor
{
    public class DesktopSlot : MonoBehaviour
    {

        List<GameObject> rotations;

        void Awake()
        {
            // Заполняем префабы вариантов поворота фигур
            rotations = new List<GameObject>();
            // Enumerating a Transform yields only its direct children, in hierarchy order.
            foreach (Transform r in transform)
            {
                rotations.Add(r.gameObject);
            }
        }

        public void SetRotation(RotationAngle angle)
        {
            // Выключаем все варианты
            for (int i = 0; i < rotations.Count; i++)
            {
                rotations[i].SetActive(false);
            }

            // Включаем нужную отметку
            if (angle == RotationAngle.CW0)
            {
                rotations[0].SetActive(true);
            }
            else if (angle == RotationAngle.CW90)
            {
                rotations[1].SetActive(true);
            }
            else if (angle == RotationAngle.CW180)
            {
                rotations[2].SetActive(true);
            }
            else if (angle == RotationAngle.CW270)
            {
                rotations[3].SetActive(true);
            }
        }
    }
}
