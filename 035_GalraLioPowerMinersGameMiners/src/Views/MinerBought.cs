/*
 * Signal that carries the bought miner together with the shop item it was bought through.
 */
namespace GalraLio.PowerMiners.Game.Miners.Views
{
    using Shop;

    public class MinerBought : strange.extensions.signal.impl.Signal<Miner, MinerShopItem>
    {
    }
}
