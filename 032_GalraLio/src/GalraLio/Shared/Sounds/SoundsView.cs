/*
 * Holds the sound prefab and keeps its GameObject alive across scene loads.
 */
using UnityEngine;

namespace GalraLio.Shared.Sounds
{
    public class SoundsView : MonoBehaviour
    {
        public SoundObject SoundPrefab;

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
