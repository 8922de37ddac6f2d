/*
 * Moves a traffic vehicle along y each frame by its own speed plus the road speed, both counted
 * per frame at 60 frames per second, and shows one random skin chosen in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Racing
{
    public class Vehicle : MonoBehaviour
    {
        public List<GameObject> skins;

        public float speed;
        public float roadSpeed;

        private void Awake()
        {
            SetSkin(Random.Range(0, skins.Count));
        }

        void Update()
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + roadSpeed * Time.deltaTime * 60 + speed * Time.deltaTime * 60, transform.position.z);
        }

        private void SetSkin(int skinIndex)
        {
            for (int i = 0; i < skins.Count; i++)
            {
                skins[i].SetActive(i == skinIndex);
            }
        }
    }
}
