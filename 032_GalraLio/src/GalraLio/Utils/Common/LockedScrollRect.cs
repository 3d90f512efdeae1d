using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GalraLio.Utils.Common
{
    /// <summary>
    /// A scroll rect the player cannot drag; its position is set by code (a swipe panel) only.
    /// </summary>
    public class LockedScrollRect : ScrollRect
    {
        public override void OnBeginDrag(PointerEventData eventData)
        {
        }

        public override void OnDrag(PointerEventData eventData)
        {
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
