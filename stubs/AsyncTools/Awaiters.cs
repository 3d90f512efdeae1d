// Working replacement for AsyncTools: awaitable waits for Unity code. `await 2` and `await 0.5f` wait that many
// seconds of game time (`await 0`: the next frame), from anywhere, as the game's callers use them without a
// using; Awaiters.Seconds waits scaled game time (GalraLio.AsyncTools.Wait/GetAwaiter use it). On the engine
// loop's main thread the waits follow the stand-in's frames (continuations resume on the main thread); elsewhere
// (no frame loop) they use real time.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

/// <summary>`await n;` — waits n seconds of game time (at least one frame).</summary>
public static class AsyncToolsAwaiterExtensions
{
    public static TaskAwaiter GetAwaiter(this int seconds)
    {
        return AsyncTools.Awaiters.Seconds(seconds).GetAwaiter();
    }

    public static TaskAwaiter GetAwaiter(this float seconds)
    {
        return AsyncTools.Awaiters.Seconds(seconds).GetAwaiter();
    }
}

namespace AsyncTools
{
    public static class Awaiters
    {
        public static async Task Frames(int frames)
        {
            int count = Math.Max(1, frames);
            for (int i = 0; i < count; i++) await Task.Yield();
        }

        public static async Task Seconds(float seconds)
        {
            if (OnFrameLoop())
            {
                float end = UnityEngine.Time.time + seconds;
                do
                {
                    await Frames(1);
                } while (UnityEngine.Time.time < end);
                return;
            }
            await Task.Delay(TimeSpan.FromSeconds(Math.Max(0f, seconds)));
        }

        private static bool OnFrameLoop()
        {
            return SynchronizationContext.Current != null && UnityEngine.EngineLoop.IsMainThread;
        }
    }
}
