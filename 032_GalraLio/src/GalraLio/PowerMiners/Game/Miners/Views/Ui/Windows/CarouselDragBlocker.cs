/*
 * When a drag may be starting over this object, switches off the nearest ScrollRect found from it
 * upward, so that pointer does not scroll that view.
 */
using GalraLio.Shared.Views.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using strange.extensions.mediation.impl;
using Fenradex.Core;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows {
    public class CarouselDragBlocker : MonoBehaviour, IInitializePotentialDragHandler {
        private ScrollRect scrollView;

        public void Awake() {
            // Cached once; GetComponentInParent checks this object itself before its parents.
            scrollView = GetComponentInParent<ScrollRect>();
        }

        public void OnInitializePotentialDrag(PointerEventData eventData) {
            scrollView.enabled = false;
        }
    }
}
