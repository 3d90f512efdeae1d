/*
 * Config class that declares no members.
 */
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Utils;

namespace GalraLio.PowerMiners.Game.Miners.Configs
{
    public class MinerOffersConfig
    {
    }
}
