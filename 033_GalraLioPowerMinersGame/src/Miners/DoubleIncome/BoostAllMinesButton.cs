/*
 * Turns a click on the required Button into a purchase attempt for a fresh
 * DoubleIncomeEverywhereShopItem, which the injected IShop prepares before TryBuy runs.
 */
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Logic;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Game.Miners.DoubleIncome
{
    [RequireComponent(typeof(Button))]
    public class BoostAllMinesButton : strange.extensions.mediation.impl.View
    {
        [Inject] public IShop Shop { get; set; }

        protected override void Start()
        {
            base.Start();
            // The listener is added only once Start has run, after base.Start().
            GetComponent<Button>().onClick.AddListener(BoostAll);
        }

        private void BoostAll()
        {
            var item = Shop.PrepareItem(new DoubleIncomeEverywhereShopItem());
            Shop.TryBuy(item, true);
        }
    }
}
