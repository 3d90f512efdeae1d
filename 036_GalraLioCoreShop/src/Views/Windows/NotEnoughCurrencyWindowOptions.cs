/*
 * Carries the price, shortage and info text into NotEnoughCurrencyWindow, along with the source it
 * completes to report the purchase result.
 */
using System.Threading.Tasks;
using GalraLio.MyGym.Logic.Currencies;
using LanvoVel.Shared.Ui;

namespace GalraLio.Core.Shop.Views.Windows
{
    public class NotEnoughCurrencyWindowOptions : IWindowOptions
    {
        public ICurrency Shortage { get; set; }
        public ICurrency Price { get; set; }
        public TaskCompletionSource<bool> BuySuccessful { get; set; }
        public string Info { get; set; }
    }
}
