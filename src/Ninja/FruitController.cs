using System;
using UnityEngine;

namespace Ninja
{
    // A thrown fruit: raises cutted when the sword cuts it.
    public class FruitController : ThrownObject
    {
        public Action cutted;

        public override void Cut(Vector3 direction)
        {
            cutted?.Invoke();
            Destroy(gameObject);
        }
    }
}
