/*
 * Plays the clouds transition by setting the Animator bool named by key to true on Show and to
 * false on Hide; needs an Animator on the same object.
 */
using UnityEngine;

namespace GalraLio.Shared.Utils.Clouds
{
    public class CloudsTransition : MonoBehaviour
    {
        private Animator animator;

        private string key = "CloudTransitionFX";

        private void Awake()
        {
            animator = GetComponent<Animator>();
        }
        
        public void Show()
        {
            animator.SetBool(key, true);
        }

        public void Hide()
        {
            animator.SetBool(key, false);
        }
    }
}
