/*
 * Marks a scene object with a serialized id that WithId matches by exact string equality.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace GalraLio.PowerMiners.Tutorial.Views
{
    public class TutorialAnchor : MonoBehaviour
    {
        [EditorAssigned, SerializeField]
        private string Id;

        public bool WithId(string id) => id == Id;
    }
}
