/*
 * Keeps the opener for MapCollectSideWindow visible only while more than one town is unlocked. It
 * checks once when the game has started and again on every town load.
 */
using System.Linq;
using Fenradex.Game.Flow;
using JetBrains.Annotations;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.Shared.Ui;
using GalraLio.Shared.Ui.Components;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
    public class MapSideWindowOpener : WindowOpener<MapCollectSideWindow>
    {
        [Inject]
        public GameStartedAwaiter GameStarted { get; set; }

        [Inject]
        public TownLoaded TownLoaded { get; set; }

        [Inject]
        public ITownsManager TownsManager { get; set; }

        protected override void Start()
        {
            base.Start();
            
            // The town-load listener and the first Check both wait for game start, so TownsManager
            // is not read before then.
            GameStarted.OnGameStarted(() =>
            {
                TownLoaded.AddListener(OnTownLoaded);
                Check();
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            TownLoaded?.RemoveListener(OnTownLoaded);
        }

        private void OnTownLoaded(Town town)
        {
            Check();
        }

        private void Check()
        {
            // Example: two unlocked towns give a count of 2, so the opener is shown; a single
            // unlocked town hides it.
            gameObject.SetActive(TownsManager.AllTowns.Count(town => town.Unlocked) > 1);
        }
    }
}
