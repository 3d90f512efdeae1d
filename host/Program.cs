// The short example that does the Unity engine's part: it lays the first scene (GameHost), runs the
// frame loop, passes each line typed on standard input to Input as a key press (a KeyCode name), and
// stops when the game quits or standard input closes.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            GameHost.Start();

            var lines = new ConcurrentQueue<string>();
            var inputClosed = false;
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Enqueue(line);
                inputClosed = true;
            }) { IsBackground = true }.Start();

            while (!inputClosed && !EngineLoop.QuitRequested)
            {
                while (lines.TryDequeue(out var line))
                    if (Enum.TryParse(line.Trim(), true, out KeyCode key)) EngineLoop.PressKey(key);
                    else if (!GameHost.Click(line.Trim())) Debug.LogWarning("Nothing to press or click: " + line);
                EngineLoop.RunFrame();
                Thread.Sleep((int) (EngineLoop.DeltaTime * 1000));
            }
            EngineLoop.SendApplicationQuit();
        }
    }
}
