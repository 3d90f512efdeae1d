using System;

namespace GalraLio.Utils
{
    /// <summary>
    /// Runs actions queued from any thread on the main thread, on its next update.
    /// </summary>
    public interface IMainThreadDispatcher
    {
        void Enqueue(Action action);
    }
}
