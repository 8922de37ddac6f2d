using System.Collections.Generic;
using UnityEngine;

namespace Ninja
{
    // What the screen throws (fruits and bombs): one skin shown, flight from initialVelocity under gravity.
    public abstract class ThrownObject : MonoBehaviour, ICuttable
    {
        public List<GameObject> skins;
        public Vector3 gravity;
        public Vector3 initialVelocity;

        private Vector3 velocity;
        private float startHeight;

        private void Start()
        {
            velocity = initialVelocity;
            startHeight = transform.position.y;
        }

        private void Update()
        {
            velocity += gravity * Time.deltaTime;
            transform.position += velocity * Time.deltaTime;
            // fell back below the spawn zone: out of the screen
            if (velocity.y < 0 && transform.position.y < startHeight) Destroy(gameObject);
        }

        public void SetSkin(int index)
        {
            for (int i = 0; i < skins.Count; i++) skins[i].SetActive(i == index);
        }

        public abstract void Cut(Vector3 direction);
    }
}
