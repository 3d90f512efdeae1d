/*
 * When a scene starts before AppRoot's Awake has set AppRoot.Inited, this loads the Splash scene
 * instead. Once Inited is set, it does nothing.
 */
using JetBrains.Annotations;
using GalraLio.PowerMiners.Strange.Contexts;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LanvoVel.Shared.Utils
{
    public class StartSceneLoader : MonoBehaviour
    {
        [UsedImplicitly]
        private void Awake()
        {
            if (AppRoot.Inited)
                return;

            Debug.LogWarning("AppRoot has not initialized yet, loading Loader");
            SceneManager.LoadScene("Splash");
        }
    }
}
