/*
 * Unloads the scene named "Game" asynchronously inside a Strange command, keeping the command
 * alive until the unload finishes so later commands in the sequence wait for it.
 */
using System.Collections;
using LanvoVel.Shared.Strange;
using strange.extensions.command.impl;
using UnityEngine.SceneManagement;

//ReSharper disable once CheckNamespace
namespace LanvoVel.Eldorado.Strange.Commands {
    public class UnloadGameSceneCommand : Command {
        [Inject]
        public ICoroutineProvider CoroutineProvider { get; set; }

        public override void Execute()
        {
            // Retain must come before the coroutine starts, or the command would finish when
            // Execute returns; Unload calls Release once the scene is gone.
            Retain();

            CoroutineProvider.StartCoroutine(Unload());
        }


        private IEnumerator Unload()
        {
            yield return SceneManager.UnloadSceneAsync(SceneManager.GetSceneByName("Game"));

            Release();
        }
    }
}
