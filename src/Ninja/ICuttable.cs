using UnityEngine;

namespace Ninja
{
    // Everything the sword can cut.
    public interface ICuttable
    {
        void Cut(Vector3 direction);
    }
}
