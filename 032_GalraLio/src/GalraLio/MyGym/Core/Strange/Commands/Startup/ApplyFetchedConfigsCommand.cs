/*
 * Runs as an asynchronous Strange command. Retain holds the sequence until the wait and the
 * filling finish, then Release lets it continue, and any exception calls Fail instead. A fetch
 * that outlasts the timeout is not cancelled; filling simply goes ahead.
 */
using System;
using System.Threading.Tasks;
using GalraLio.Data.RemoteConfiguration;
using strange.extensions.command.impl;
using UnityEngine;

namespace GalraLio.MyGym.Core.Strange.Commands.Startup
{
    /// <summary>
    /// Waits (a limited time) for the remote fetch that InitConfigsFetchingCommand started, then
    /// fills every registered config object: remote values over the shipped ones.
    /// </summary>
    public class ApplyFetchedConfigsCommand : Command
    {
        private static readonly TimeSpan RemoteFetchTimeout = TimeSpan.FromSeconds(5);

        [Inject(FetcherOrigin.Remote)] public IConfigFetcher RemoteFetcher { get; set; }
        [Inject] public IConfigurableProvider ConfigurableProvider { get; set; }
        [Inject] public ConfigTypeFiller TypeFiller { get; set; }

        public override async void Execute()
        {
            Retain();
            try
            {
                Task fetch = RemoteFetcher.WaitAsync();
                // WhenAny returns whichever finishes first; if that is the 5-second delay, the
                // warning is logged and configs are filled anyway.
                if (await Task.WhenAny(fetch, Task.Delay(RemoteFetchTimeout)) != fetch)
                {
                    Debug.LogWarning("Remote configs took too long; shipped configs are used where remote ones are missing.");
                }

                foreach (object configurable in ConfigurableProvider.Configurables)
                {
                    TypeFiller.Fill(configurable);
                }
            }
            catch (Exception e)
            {
                Debug.LogError($"Applying configs failed: {e}");
                Fail();
                // The return skips Release, so a failed command is not also released.
                return;
            }
            Release();
        }
    }
}
