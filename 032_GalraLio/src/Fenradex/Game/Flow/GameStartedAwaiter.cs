/*
 * Defers actions until the game has started. Actions added before GameStarted fires are queued and
 * run in order when it fires; actions added afterwards run immediately. A reload clears the flag
 * and drops any pending actions.
 */
using System;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using GalraLio.PowerMiners.Game.Flow;

namespace Fenradex.Game.Flow
{
    public class GameStartedAwaiter
    {
        private bool gameStarted;
        private readonly List<Action> actions = new List<Action>();
        
        [Inject]
        public GameStarted GameStarted { get; set; }
        
        [Inject]
        public GameIsReloading GameIsReloading { get; set; }
        
        [PostConstruct]
        public void Init()
        {
            this.GameStarted.AddListener(this.OnGameStarted);
            this.GameIsReloading.AddListener(this.Reset);
        }

        private void OnGameStarted()
        {
            // The flag is set before the loop, so an action that queues another one runs it at
            // once instead of adding to the list being iterated.
            this.gameStarted = true;
            foreach (var action in this.actions)
            {
                action.Invoke();
            }

            this.actions.Clear();
        }

        public void Reset()
        {
            this.gameStarted = false;
            this.actions.Clear();
        }

        public void OnGameStarted(Action action)
        {
            if (this.gameStarted)
            {
                action.Invoke();
                return;
            }

            this.actions.Add(action);
        }
    }
}
