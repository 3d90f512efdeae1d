/*
 * Declares a bonus inventory: the bonuses owned, slots for active bonuses, unlocking the next
 * slot, and activation that reports success or an error.
 */
using System.Collections.Generic;
using GalraLio.Core.Shop;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    public interface IBonusInventory
    {
        List<BonusInventorySlot> AllBonuses { get; }
        List<ActiveBonusSlot> AllSlots { get; }

        void AddBonus(Bonus bonus);
        void UnlockNextSlot();
        OkOrError TryActivateBonus(Bonus bonus);
    }
}
