/*
 * Maps an item's vertical position to the local offset applied to its content.
 */
using UnityEngine;

namespace GalraLio.Shared.Views.UI
{
    public abstract class OffsetStrategy
    {
        public abstract Vector3 GetOffsetAt(float myY);
    }
}
