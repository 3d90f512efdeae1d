// Plain stand-in for the PlayFab SDK: delivers API callbacks as the SDK does, on a later Unity frame
// (posted to the SynchronizationContext of the calling thread when there is one, else run at once).
using System;
using System.Threading;

namespace PlayFab.Internal
{
    internal static class CallbackDispatcher
    {
        public static void Post(Action action)
        {
            var context = SynchronizationContext.Current;
            if (context != null)
            {
                context.Post(_ => Run(action), null);
            }
            else
            {
                Run(action);
            }
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }
}
