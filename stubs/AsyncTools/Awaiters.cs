// Working replacement for AsyncTools: awaitable waits for Unity code. `await 2` waits two frames (`await 0`: the
// next frame); Awaiters.Seconds waits scaled game time (GalraLio.AsyncTools.Wait/GetAwaiter use it). On the engine
// loop's main thread the waits follow the stand-in's frames (continuations resume on the main thread); elsewhere
// (no frame loop) they use real time.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace AsyncTools
{
    public static class Awaiters
    {
        /// <summary>`await n;` — waits n frames (at least one).</summary>
        public static TaskAwaiter GetAwaiter(this int frames)
        {
            return Frames(frames).GetAwaiter();
        }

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
                    await Task.Yield();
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
