/*
 * Base for injected sound helpers; after injection, Init takes the first active object of type T
 * in the scene as View.
 */
using UnityEngine;

namespace GalraLio.Shared.Sounds {
    public abstract class SoundsComponent<T> where T : MonoBehaviour {
        // ReSharper disable once InconsistentNaming
        protected T View;
        [Inject]
        public ISounds Sounds { get; set; }

        [PostConstruct]
        public void Init() {
            View = Object.FindObjectOfType<T>();
        }

    }
}
