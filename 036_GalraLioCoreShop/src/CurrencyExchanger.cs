/*
 * Covers a shortfall of one currency by offering the player a gems price in a window and, if the
 * player accepts, taking the whole held amount of the short currency. RegisterExchanger injects
 * and stores converters, and Init adds Gold2GemsExchanger. TryBuyWithConversion picks the first
 * converter that turns the shortage into gems. It then awaits the window's answer through a
 * TaskCompletionSource and returns a CurrencyExchangerInfo describing the outcome.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using strange.extensions.injector;
using strange.extensions.injector.api;
using GalraLio.Core.Shop.Views.Windows;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Utils;
using LanvoVel.Shared.Ui;
using UnityEngine;

namespace GalraLio.Core.Shop
{
    class CurrencyExchanger : ICurrencyExchanger
    {
        private readonly List<Exchanger> exchangers = new List<Exchanger>();

        [Inject]
        public UiBuilder UiBuilder { get; set; }

        [Inject]
        public IWallet Wallet { get; set; }

        [Inject]
        public IInjectionBinder Binder { get; set; }

        [PostConstruct]
        public void Init()
        {
            RegisterExchanger(new Gold2GemsExchanger());
        }

        public async Task<CurrencyExchangerInfo> TryBuyWithConversion(ItemPrice itemPrice, ICurrency currency, string info)
        {
            var conversionInfo = "conversion." + info;
            var amount = Wallet.GetAmountOf(currency.Type);
            // Example: a price of 100 Gold with 60 held gives a shortage of 40 Gold.
            var shortage = CurrencyExt.Of(currency.Amount - amount, currency.Type);
            Exchanger exchanger = exchangers.FirstOrDefault(e => e.CanExchange(shortage, CurrencyType.Gems));

            if (exchanger == null)
            {
                Debug.LogError(string.Format("Can not convert from {0} to {1}: probably, you've forget to register exchanger",
                    shortage.Type, CurrencyType.Gems));
                return new CurrencyExchangerInfo(false, currency, null);
            }

            ICurrency exchangedItems = exchanger.Exchange(shortage);
            // A fixed gems price caps the converted price: a fixed price of 3 against 5 exchanged
            // charges 3. Without a fixed price, the exchanged amount is used as is.
            double price = itemPrice.FixedGemsPrice == null ? (double)exchangedItems.Amount : 
                System.Math.Min((double)itemPrice.FixedGemsPrice.Amount, (double)exchangedItems.Amount);
            var gems = CurrencyExt.Of<Gems>(price);
            TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();

            UiBuilder.CreateWindowWithOptions<NotEnoughCurrencyWindow>(new NotEnoughCurrencyWindowOptions()
            {
                Price = gems,
                Shortage = shortage,
                BuySuccessful = taskCompletionSource,
                Info = conversionInfo,
            });

            // Waits until whoever holds the source passed to the window sets its result; nothing
            // here times out.
            var buySuccessful = await taskCompletionSource.Task;
            if (buySuccessful)
            {
                // Spends everything held of the short currency (60 Gold in the example); the
                // remaining 40 is what the gems price stands for.
                Wallet.Spend(CurrencyExt.Of(amount, currency.Type), conversionInfo);
            }

            return new CurrencyExchangerInfo(buySuccessful, currency, new List<ICurrency>() { CurrencyExt.Of(amount, currency.Type), gems });
        }

        public void RegisterExchanger(Exchanger exchanger)
        {
            // Injection comes before use, so converters such as Gold2GemsExchanger have their
            // config set before Exchange runs.
            Binder.injector.Inject(exchanger);
            exchangers.Add(exchanger);
        }
    }
}
