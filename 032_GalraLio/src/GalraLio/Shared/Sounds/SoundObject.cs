/*
 * Plays one clip on its AudioSource, then destroys its own GameObject once playback ends.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace GalraLio.Shared.Sounds {
    [RequireComponent(typeof(AudioSource))]
    public class SoundObject : MonoBehaviour {
        private bool removeOnEnd;
        private AudioSource source;

        public void Play(AudioClip clip, float volume, float delay) {
            source = GetComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            // Set only after source is assigned, so Update never reads a null source.
            removeOnEnd = true;

            if (delay > 0f) source.PlayDelayed(delay);
            else source.Play();
        }

        [UsedImplicitly]
        public void Update()
        {
            if (!removeOnEnd)
                return;
            
            if (!source.isPlaying)
                Destroy(gameObject);
        }
    }
}
