/*
 * Runs store initialization as a command and logs any exception instead of letting it escape.
 */
using System;
using JetBrains.Annotations;
using strange.extensions.command.impl;
using UnityEngine;

namespace GalraLio.Core.Shop.Store
{
    [UsedImplicitly]
    public class InitStoreCommand : Command
    {
        [Inject]
        public IInAppStore Store { get; set; }

        public override void Execute()
        {
            try
            {
                Store.Initialize();
            }
            catch (Exception ex)
            {
                Debug.Log("Error during Store initialization:");
                Debug.LogError(ex);
            }
        }
    }
}
