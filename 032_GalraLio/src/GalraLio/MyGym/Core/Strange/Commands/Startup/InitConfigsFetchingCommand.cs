/*
 * Runs the local config fetch to completion first, then hands all its pairs to the remote fetcher
 * as defaults and starts remote fetching without waiting for it.
 */
using strange.extensions.command.impl;
using GalraLio.Data.RemoteConfiguration;

namespace GalraLio.MyGym.Core.Strange.Commands.Startup
{
    public class InitConfigsFetchingCommand : Command
    {
        [Inject(FetcherOrigin.Local)]
        public IConfigFetcher LocalFetcher { get; set; }

        [Inject(FetcherOrigin.Remote)] 
        public IConfigFetcher RemoteFetcher { get; set; }

        public override void Execute()
        {
            LocalFetcher.StartFetching();
            LocalFetcher.Wait();
            
            RemoteFetcher.SetDefault(LocalFetcher.GetAllConfigPairs());
            RemoteFetcher.StartFetching();
        }
    }
}
