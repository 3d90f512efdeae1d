/*
 * Stands in for a miner sent to a mine. It holds the Miner, shows a shadowed copy of its portrait
 * tinted with levelColor, and lets the player return that miner to the current mine, after which
 * the placeholder unregisters and destroys itself.
 */
using JetBrains.Annotations;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    public class MinerViewPlaceholder : strange.extensions.mediation.impl.View
    {
        [JetBrains.Annotations.EditorAssigned, UnityEngine.SerializeField]
        private Transform portraitParent;
        [UnityEngine.SerializeField, JetBrains.Annotations.EditorAssigned]
        private Color levelColor;

        public Miner Miner { get; private set; }

        [Inject] public MinerRestrictions MinerRestrictions { get; set; }
        [Inject] public IMinesManager MinesManager { get; set; }
        [Inject] public IMinerViewProvider ViewProvider { get; set; }

        public void InitWith(MinerPortrait prefab, Miner miner)
        {
            Miner = miner;

            var view = Instantiate(prefab, portraitParent);
            view.Level = miner.Level;
            view.LevelColor = levelColor;
            view.SwitchToShadow();
        }

        [UsedImplicitly]
        public void ReturnMiner()
        {
            // When returning is forbidden, neither the mine nor this placeholder changes.
            if (MinerRestrictions.ReturningFromMineForbidden)
            {
                return;
            }

            MinesManager.GetCurrentMine().ReturnMiner(Miner);
            Remove();
        }

        public void Remove()
        {
            // The null-conditional lets Remove run even when injection never set ViewProvider.
            ViewProvider?.Unregister(this);
            Destroy(gameObject);
        }
    }
}
