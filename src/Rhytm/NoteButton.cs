/*
 * A launcher that fires pooled, rate-limited notes of its own color and raises swipe events while
 * it is held. ButtonsClicker calls MouseDown on press and SpawnNote on release. While dragging,
 * Update polls the Swipe singleton and reports the first horizontal swipe through swipeLeft or
 * swipeRight.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rhytm
{
    public class NoteButton : MonoBehaviour
    {
        public GameObject noteFlyingPrefab;
        public NoteColor noteColor;

        public System.Action<NoteButton> swipeLeft;
        public System.Action<NoteButton> swipeRight;

        public float coolDownDuration = 1.0f;


        /// <summary>
        /// Notes made by this button, kept for reuse; a hidden one is reactivated before any new
        /// one is instantiated.
        /// </summary>
        private List<GameObject> notes = new List<GameObject>();
        private float lastShotTime;
        private bool dragging;

        void Update()
        {
            if (dragging)
            {
                // dragging is cleared before the event fires, so one press reports at most one
                // swipe.
                if (Swipe.instance.SwipeLeft)
                {
                    dragging = false;
                    if (swipeLeft != null)
                    {
                        swipeLeft(this);
                    }
                }
                else if (Swipe.instance.SwipeRight)
                {
                    dragging = false;
                    if (swipeRight != null)
                    {
                        swipeRight(this);
                    }
                }
            }
        }

        public void MouseDown()
        {
            dragging = true;
        }

        public void MouseUp()
        {
            dragging = false;
        }

        public void SpawnNote(float noteFlightSpeed)
        {
            // With the default of one second, a call 0.4 s after a shot returns without firing.
            // Because lastShotTime starts at 0, calls during the first second of play are refused
            // too.
            if (Time.time - lastShotTime < coolDownDuration) return;
            lastShotTime = Time.time;

            for (int i = 0; i < notes.Count; i++)
            {
                if (notes[i].activeSelf == false)
                {
                    GameObject projectile = notes[i];
                    projectile.SetActive(true);
                    projectile.transform.position = this.transform.position + Vector3.forward * 0.5f;
                    // Only speed is refreshed on reuse; the color set when the note was created is
                    // kept.
                    NoteFlying note = projectile.GetComponent<NoteFlying>();
                    note.speed = noteFlightSpeed;
                    return;
                }
            }

            // The note is parented to this button, so it moves with the button when buttons swap
            // places.
            GameObject noteObject = GameObject.Instantiate(noteFlyingPrefab, this.transform);
            NoteFlying newNote = noteObject.GetComponent<NoteFlying>();
            newNote.NoteColor = noteColor;
            newNote.speed = noteFlightSpeed;
            notes.Add(noteObject);
            noteObject.transform.position = this.transform.position + Vector3.forward * 0.5f;
        }

        public void DisableFlyingNotes()
        {
            for (int i = 0; i < notes.Count; i++)
            {
                GameObject n = notes[i];
                n.SetActive(false);
            }
        }

    }
}
