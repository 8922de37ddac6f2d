/*
 * Moves a note straight up at speed units per 60 Hz frame and hides it above y 15, so the owning
 * NoteButton can reuse it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rhytm
{
    public class NoteFlying : MonoBehaviour
    {
        public List<GameObject> colors;

        public float speed = 0.1f;

        private NoteColor noteColor;

        public NoteColor NoteColor
        {
            get { return noteColor; }
            set
            {
                noteColor = value;

                // Shows only the child whose index equals the color's enum value.
                for (int i = 0; i < colors.Count; i++)
                {
                    bool enable = ((int)noteColor == i);
                    colors[i].SetActive(enable);
                }
            }
        }

        void Update()
        {
            transform.position += Vector3.up * speed * Time.deltaTime * 60;

            if (transform.position.y > 15)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
