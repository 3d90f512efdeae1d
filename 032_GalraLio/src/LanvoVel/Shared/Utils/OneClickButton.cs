/*
 * Button that passes on only its first click; later clicks are ignored until ResetButton clears
 * the pressed flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LanvoVel.Shared.Utils
{
    public class OneClickButton : Button
    {
        private bool pressed;

        public void ResetButton() => pressed = false;

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (pressed)
            {
                return;
            }

            pressed = true;
            base.OnPointerClick(eventData);
        }
    }
}
