/*
 * A shop item lock that requires a given miner level, together with the bindable view model that
 * exposes that level to UI.
 */
using GalraLio.Core.Shop;
using GalraLio.Shared.Localization;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Towns.Shop
{
    public class MinerLevelLock : ShopItemLock
    {
        public MinerLevelLock(int level)
        {
            Level = level;
        }

        /// <summary>
        /// Set only in the constructor.
        /// </summary>
        public int Level { get; private set; }

        /// <summary>
        /// Each read builds a new view model from the current Level.
        /// </summary>
        public override ShopItemLockViewModel ViewModel => new MinerLevelLockViewModel(Level);

        /// <summary>
        /// The Level is passed as the argument to the localized error text.
        /// </summary>
        public override string Description => L10n.Localize("popupErrorMinerLevel", Level);
    }

    [Binding]
    public class MinerLevelLockViewModel: ShopItemLockViewModel
    {
        [Binding]
        public int Level { get; set; }

        public MinerLevelLockViewModel(int level)
        {
            Level = level;
        }
    }
}
