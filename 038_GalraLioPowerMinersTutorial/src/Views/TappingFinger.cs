/*
 * Shows a tapping finger with a punch from its base scale; the scale is reset first so repeated
 * Show calls don't compound. Hide deactivates it.
 */
using JetBrains.Annotations;
using LanvoVel.Shared.Utils;
using UnityEngine;

namespace GalraLio.PowerMiners.Tutorial.Views
{
    public class TappingFinger : MonoBehaviour
    {
        [SerializeField, EditorAssigned] 
        private Animator animator;

        public void Show()
        {
            gameObject.SetActive(true);
            transform.localScale = Vector3.one;
            transform.Punch(1f, 0.2f);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
