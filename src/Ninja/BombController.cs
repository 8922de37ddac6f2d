using System;
using UnityEngine;

namespace Ninja
{
    // A thrown bomb: raises exploded when the sword cuts it.
    public class BombController : ThrownObject
    {
        public Action exploded;

        public override void Cut(Vector3 direction)
        {
            exploded?.Invoke();
            Destroy(gameObject);
        }
    }
}
