/*
 * Turns a series of ad callbacks into one awaitable outcome. A success signal is only remembered,
 * and the first failure, close or clean-up completes the task. Later calls change nothing because
 * each checks IsCompleted first.
 */
using System.Threading.Tasks;
using Fenradex.Advertising;
using JetBrains.Annotations;

namespace GalraLio.PowerMiners.Advertising.IronSource
{
    public class AdWatchWrapper
    {
        /// <summary>
        /// Set only by the success callback and read on close; it stays null until then, so a close
        /// without it yields Closed.
        /// </summary>
        private AdWatchResult? result;

        [NotNull] private readonly TaskCompletionSource<AdWatchResult> tcs = new TaskCompletionSource<AdWatchResult>();

        public Task<AdWatchResult> Task => tcs.Task;

        public void OnWatchFinishedSuccessfully()
        {
            result = AdWatchResult.Watched;
        }

        public void OnWatchFailed()
        {
            if (!Task.IsCompleted)
            {
                tcs.SetResult(AdWatchResult.NotAvailable);    
            }
        }

        public void OnVideoClosed()
        {
            if (Task.IsCompleted)
            {
                return;
            }

            // For example, success then close gives Watched, while a close alone gives Closed.
            if (result == AdWatchResult.Watched)
            {
                tcs.SetResult(AdWatchResult.Watched);    
            }
            else
            {
                tcs.SetResult(AdWatchResult.Closed);
            }
        }

        public void CleanUp()
        {
            if (!Task.IsCompleted)
            {
                tcs.SetResult(AdWatchResult.Closed);
            }
        }
    }
}
