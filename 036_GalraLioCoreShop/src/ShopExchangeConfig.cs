namespace GalraLio.Core.Shop
{
    public class ShopExchangeConfig
    {
        public double GoldForOneGem { get; set; }

        /// <summary>
        /// Gems paid for a whole day of idle coins income.
        /// </summary>
        public float IdleCoinsIncomeIn24HoursInGems { get; set; }

        public double MinGemsPriceForIdleCoins { get; set; }
    }
}
