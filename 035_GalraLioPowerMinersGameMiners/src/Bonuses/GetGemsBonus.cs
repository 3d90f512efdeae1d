/*
 * Instant bonus that adds a fixed gem amount, taken from its descriptor, to the injected wallet
 * when it is performed.
 */
namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    using GalraLio.Core.Wallet;
    using GalraLio.MyGym.Logic.Currencies;
    using GalraLio.Shared.Utils.Amounts;
    using GalraLio.Utils;

    public class GetGemsBonus : InstantBonus
    {
        private readonly Amount amount;

        [Inject] public IWallet Wallet { get; set; }

        public override BonusType Type => BonusType.GetGems;

        /// <summary>
        /// Reports the stored Amount as a float by converting it to double first.
        /// </summary>
        public override float Value => (float)(double)amount;

        public GetGemsBonus(GetGemsBonusDescriptor descriptor) : base(descriptor)
        {
            amount = (Amount)descriptor.Value;
        }

        /// <summary>
        /// The string labels the source of this wallet addition.
        /// </summary>
        protected override void PerformAction() => Wallet.Add(amount.Of<Gems>(), "GetGemsBonus");
    }
}
