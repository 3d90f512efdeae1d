/*
 * Wires the miners game module together at startup. It prepares the mines manager and miners
 * collection, then registers shop price and lock providers, a coin-to-gem exchanger, tutorials,
 * the mine bonus offer generator and two features, and finally starts the theme music.
 */
using Fenradex.Core.Features;
using Fenradex.Shop.Offers;
using GalraLio.Core.Shop;
using GalraLio.Modules;
using GalraLio.PowerMiners.Game.Bonuses.Shop.Offers;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Collections;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Mines.Shop;
using GalraLio.PowerMiners.Game.Miners.Mines.Shop.FreeUpgrade;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.PowerMiners.Game.Miners.Sounds;
using GalraLio.PowerMiners.Game.Miners.Tutorial;
using GalraLio.PowerMiners.Tutorial.Logic;

namespace GalraLio.PowerMiners.Game.Miners
{
    public class MinersInitializer : ILogicComponentInitializer
    {
        [Inject]
        public MinesSaveWatchdog SaveWatchdog { get; set; }

        [Inject]
        public MinerSounds MinerSounds { get; set; }

        [Inject]
        public IBonusActivator BonusActivator { get; set; }

        [Inject]
        public FreeBoxPlanner FreeBoxPlanner { get; set; }

        [Inject]
        public IMinesManager MinesManager { get; set; }

        [Inject]
        public ITutor Tutor { get; set; }

        [Inject]
        public ICurrencyExchanger CurrencyExchanger { get; set; }

        [Inject]
        public IBalloonPlanner BonusesPlanner { get; set; }

        [Inject]
        public IShop Shop { get; set; }

        [Inject]
        public MiningConfig MiningConfig { get; set; }

        [Inject]
        public IShopOffersProvider OffersProvider { get; set; }

        [Inject]
        public IFreeMinerUpgradeWorker FreeMinerUpgradeWorker { get; set; }

        [Inject]
        public IMinersCollection MinersCollection { get; set; }

        [Inject]
        public IFeatureSet FeatureSet { get; set; }

        /// <summary>
        /// The casts throw InvalidCastException if either injected implementation is not a
        /// LogicComponent. The two Prepare calls come before the registrations that follow.
        /// </summary>
        public void Prepare()
        {
            ((LogicComponent) MinesManager).Prepare();
            ((LogicComponent) MinersCollection).Prepare();

            // One price provider each for cells, miners, conveyor upgrades and mine upgrades.
            Shop.RegisterPriceProvider(new CellPriceProvider());
            Shop.RegisterPriceProvider(new MinerPriceProvider());
            Shop.RegisterPriceProvider(new UpgradeConveyorPriceProvider());
            Shop.RegisterPriceProvider(new UpgradeMinePriceProvider());

            Shop.RegisterLockProvider(new MinerShopItemLockProvider());
            CurrencyExchanger.RegisterExchanger(new Coins2GemsExchanger());

            // Tutorials are registered in this order.
            Tutor.RegisterTutorial(new InitialTutorial());
            Tutor.RegisterTutorial(new BalloonTutorial());

            Tutor.RegisterTutorial(new BuyTileTutorial());
            Tutor.RegisterTutorial(new UpgradeMineTutorial());
            Tutor.RegisterTutorial(new UpgradeConveyorTutorial());
            Tutor.RegisterTutorial(new CoolStuffTutorial());

            // These objects are created with new, so their [Inject] properties are empty at this
            // point.
            OffersProvider.RegisterGenerator(new MineBonusShopOffersGenerator());
            FeatureSet.RegisterFeature(new MineCellFeature());
            FeatureSet.RegisterFeature(new ShopFeature());


            // The theme music starts only after all the registrations above.
            MinerSounds.PlayTheme();
        }
    }
}
