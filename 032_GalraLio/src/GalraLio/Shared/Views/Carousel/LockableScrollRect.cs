using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GalraLio.Shared.Views.Carousel
{
    /// <summary>
    /// A scroll rect whose dragging by the player can be switched off and on again.
    /// </summary>
    public class LockableScrollRect : ScrollRect
    {
        public bool ManualDragAllowed { get; set; } = true;

        public override void OnBeginDrag(PointerEventData eventData)
        {
            if (ManualDragAllowed)
                base.OnBeginDrag(eventData);
        }

        public override void OnDrag(PointerEventData eventData)
        {
            if (ManualDragAllowed)
                base.OnDrag(eventData);
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            if (ManualDragAllowed)
                base.OnEndDrag(eventData);
        }
    }
}
