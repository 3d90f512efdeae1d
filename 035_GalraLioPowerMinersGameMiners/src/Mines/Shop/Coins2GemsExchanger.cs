/*
 * Prices idle coins in gems. It takes the current mine's throughput per second as the smaller of
 * mining-zone production and conveyor speed, with a floor of 1. It then converts the coin amount
 * into hours of that income, rounding up to at least one hour. Finally it charges a configured gem
 * rate per hour, and the result is never below a configured minimum.
 */
using System;
using GalraLio.Core.Shop;
using GalraLio.Core.Wallet.Configs;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Utils;

namespace GalraLio.PowerMiners.Game.Miners.Mines.Shop
{
    public class Coins2GemsExchanger : Exchanger<IdleCoins, Gems>
    {
        [Inject] public ShopConfig ShopConfig { get; set; }
        [Inject] public IMinesManager MinesManager { get; set; }
        
       
        public override ICurrency Exchange(ICurrency from)
        {
            var mine = MinesManager.GetCurrentMine();
            Amount production = mine.MiningZone.CalculateCurrentProduction();
            double conveyorSpeed = mine.Conveyor.ProductionPerSecond;
            double lowest = Math.Min((double) production, conveyorSpeed);
            // The floor of 1 keeps the hourly divisor positive. For example, production 50 and
            // conveyor 20 give lowest 20 and an hourly production of 72000; 36000 coins is then
            // 0.5 hours, which the next check raises to 1.
            lowest = Math.Max(1, lowest);
            var hourlyProduction = lowest * 60 * 60;
            var oneHourOfIncome = from.Amount / hourlyProduction;
            if (oneHourOfIncome < 1)
            {
                oneHourOfIncome = 1;
            }

            // The config holds the gem price of a full day of income, so dividing by 24 gives the
            // price per hour. The final Max lets MinGemsPriceForIdleCoins override small results.
            float gemsPerHour = ShopConfig.Exchange.IdleCoinsIncomeIn24HoursInGems / 24f;
            return CurrencyExt.Of<Gems>(Math.Max((double) (oneHourOfIncome * (double) gemsPerHour), ShopConfig.Exchange.MinGemsPriceForIdleCoins));
        }
    }
}
