/*
 * Wraps a building's active continuous bonus as a shop item. Buying it does not activate the
 * bonus: the bonus becomes pending and BonusBecomePending is dispatched, and a later
 * ActivateIfNeeded call activates it through the injected activator. Each upgrade keeps the old
 * tier as PreviousBonus, so an earlier tier that is still running or waiting stays the one
 * GetActiveBonus reports. UpgradeWith reads the injected GameParameterProvider, so injection must
 * be done before any upgrade.
 */
using System;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.Core.Shop;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public class ActiveBonusBuildingShopItem : UncatalogedShopItem
    {
        [Inject]
        public IBonusActivator Activator { get; set; }

        [Inject]
        public BonusBecomePending BonusBecomePending { get; set; }

        [Inject]
        public IGameParameterProvider GameParameterProvider { get; set; }

        public ContinuousBonus PreviousBonus { get; private set; }
        public ContinuousBonus Bonus { get; private set; }

        public bool IsPendingActivation => pendingBonus != null;
        public override ItemPrice CurrentPrice => currentPrice;

        public override string Id => $"ActiveBonus.{Bonus.Type}";
        /// <summary>
        /// True while either tier runs, so an upgrade during a running bonus still reports the item
        /// as active.
        /// </summary>
        public bool IsActive => Bonus.IsActive() || (PreviousBonus != null && PreviousBonus.IsActive());

        private readonly BonusDescriptor descriptor;
        private Bonus pendingBonus;
        private ItemPrice currentPrice;

        public ActiveBonusBuildingShopItem(IGameParameterProvider provider, BonusDescriptor descriptor, ItemPrice price)
        {
            this.descriptor = descriptor;
            // The cast throws if the descriptor prepares a bonus that is not continuous.
            Bonus = (ContinuousBonus) descriptor.PrepareBonus(provider);
            Bonus.AddTag(new ActiveBuildingBonusTag());
            currentPrice = price;
        }

        public ContinuousBonus GetActiveBonus()
        {
            // The previous tier wins only while it runs or waits for activation; otherwise the
            // newest tier is reported.
            if (PreviousBonus != null)
            {
                if (PreviousBonus.IsActive() || pendingBonus == PreviousBonus)
                    return PreviousBonus;
            }

            return Bonus;
        }

        public override void GiveToPlayer(BuyShopItemInfo info)
        {
            // Stores the bonus instead of activating it, so ActivateIfNeeded can start it later.
            pendingBonus = Bonus;
            BonusBecomePending.Dispatch(Bonus);
        }
        
        public bool ActivateIfNeeded()
        {
            if (!IsPendingActivation)
                return false;
            
            // Activates with a null scope and clears the pending slot, so a second call returns
            // false.
            Activator.ActivateNow(pendingBonus, null);
            pendingBonus = null;
            return true;
        }

        public void ActivateAt(DateTime time)
        {
            // Starts the current tier backdated to the given time, which lets a restored bonus
            // keep only its remaining duration.
            Activator.ActivateInPast(Bonus, time, null);
        }

        public void UpgradeWith(BonusDescriptor upgradedDescriptor, ItemPrice price)
        {
            PreviousBonus = Bonus;
            // A purchase made before the upgrade still refers to the old tier, so ActivateIfNeeded
            // later starts that tier and not the new one.
            if (IsPendingActivation)
                pendingBonus = PreviousBonus;
            
            Bonus = (ContinuousBonus) upgradedDescriptor.PrepareBonus(GameParameterProvider);
            Bonus.AddTag(new ActiveBuildingBonusTag());
            currentPrice = price;
        }
    }
}
