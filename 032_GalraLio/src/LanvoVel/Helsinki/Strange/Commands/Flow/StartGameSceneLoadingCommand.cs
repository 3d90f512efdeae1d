using System.Collections;
using GalraLio.Shared.Utils.Loading;
using LanvoVel.Frame.Utils;
using LanvoVel.Shared.Strange;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LanvoVel.Helsinki.Strange.Commands.Flow
{
    /// <summary>
    /// Starts loading the Game scene beside the persistent one (UnloadGameSceneCommand unloads it
    /// by name on a reload) and reports the progress to the loading indicator. The sequence goes
    /// on at once; the scene's GameSceneChecker raises GameSceneLoaded once it is up.
    /// </summary>
    public class StartGameSceneLoadingCommand : Command
    {
        [Inject]
        public ICoroutineProvider Coroutiner { get; set; }

        [Inject]
        public LoadingStageProgressChanged LoadingStageProgressChanged { get; set; }

        public override void Execute()
        {
            AsyncOperation loading = SceneManager.LoadSceneAsync(Scenes.Game, LoadSceneMode.Additive);
            if (loading == null)
            {
                Debug.LogError($"The {Scenes.Game} scene cannot be loaded (is it in the build?); the start stops here.");
                Fail();
                return;
            }

            Coroutiner.StartCoroutine(TrackProgress(loading));
        }

        private IEnumerator TrackProgress(AsyncOperation loading)
        {
            int reported = -1;
            while (!loading.isDone)
            {
                // Reported only when it changes, as the indicator logs every report.
                int percents = (int) (loading.progress * 100);
                if (percents != reported)
                {
                    reported = percents;
                    LoadingStageProgressChanged.Dispatch(LoadingStageType.LoadingScene, percents);
                }

                yield return null;
            }

            // Objects made at runtime then belong to the Game scene and go with it on a reload.
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(Scenes.Game));
            LoadingStageProgressChanged.Dispatch(LoadingStageType.LoadingScene, 100);
        }
    }
}
