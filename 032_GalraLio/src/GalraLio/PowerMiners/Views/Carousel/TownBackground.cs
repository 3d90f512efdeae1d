/*
 * Places this object between two anchors by a value from 0 to 1, e.g. 0.5 gives the midpoint;
 * Vector3.Lerp clamps values outside that range.
 */
using JetBrains.Annotations;
using GalraLio.Utils.Common;
using UnityEngine;

namespace GalraLio.PowerMiners.Views.Carousel {
    public class TownBackground : MonoBehaviour {
        [SerializeField, EditorAssigned] private Transform minAnchor;
        [SerializeField, EditorAssigned] private Transform maxAnchor;

        public void ScrollTo(float value) {
            transform.position = Vector3.Lerp(minAnchor.position, maxAnchor.position, value);
        }
    }
}
