/*
 * Base view for UI elements that react to touches outside themselves and log clicks that miss
 * their graphics. OnGlobalTouch takes EasyTouch gestures and, unless the element is hidden or the
 * touched UI object lies inside it, sends touch start or down to OnTouchOutside and touch up to
 * OnTouchUpOutside. Subclasses override these empty hooks.
 */
using System;
using HedgehogTeam.EasyTouch;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Void = strange.extensions.signal.impl.Void;

namespace LanvoVel.Shared.Ui
{
    public class UiElement : strange.extensions.mediation.impl.View, IPointerClickHandler
    {
        public virtual bool IsBlockingDrag => true;
        public bool IsHidden { get; protected set; }

        [UsedImplicitly]
        protected override void Start()
        {
            base.Start();
        }

        private void OnGlobalTouch(Gesture gesture)
        {
            if (IsHidden)
                return;

            // Touches on the element itself or any of its children do not count as outside.
            if (gesture.pickedUIElement && gesture.pickedUIElement.transform.IsChildOf(transform))
                return;

            if (gesture.type == EasyTouch.EvtType.On_TouchStart || 
                gesture.type == EasyTouch.EvtType.On_TouchDown)
            {
                OnTouchOutside(gesture);
            }

            if (gesture.type == EasyTouch.EvtType.On_TouchUp)
            {
                OnTouchUpOutside(gesture);
            }
        }

        [UsedImplicitly]
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected virtual void OnTouchOutside(Gesture gesture)
        {
        }
        
        protected virtual void OnTouchUpOutside(Gesture gesture)
        {
        }
        
        public virtual void OnTouchInside(Gesture gesture)
        {
        }

        public virtual void OnTouchUpInside(Gesture gesture)
        {
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Tests the mouse position against every Graphic on this object and its children; a
            // hit on any of them ends the check without logging.
            foreach (var graphic in GetComponentsInChildren<Graphic>())
            {
                var isIn = RectTransformUtility.RectangleContainsScreenPoint (graphic.rectTransform, Input.mousePosition, Camera.main);
                if (isIn)
                    return;
            }
            
            Debug.Log(string.Format("Click outside of {0}", this));
        }
    }
}
