/*
 * Debug button that drops a gold crate holding a new miner at the current mine's MergedMaximum
 * level, using the Debug origin.
 */
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;



namespace GalraLio.PowerMiners.Game.Miners.Views.Debug
{
    [RequireComponent(typeof(Button))]
    public class DropMinerDebugButton : View
    {
        [Inject]
        public IMinesManager MinesManager { get; set; }

        protected override void Awake()
        {
            base.Awake();
            // The click handler is hooked once in Awake; RequireComponent guarantees the Button
            // exists.
            GetComponent<Button>().onClick.AddListener(Drop);
        }

        private void Drop()
        {
            var mine = MinesManager.GetCurrentMine();
            mine.DropCrate(new Miner(mine.MergedMaximum), CrateType.Gold, CrateOrigin.Debug);
        }
    }
}
