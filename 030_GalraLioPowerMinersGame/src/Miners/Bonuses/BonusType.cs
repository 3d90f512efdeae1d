/*
 * Names the bonus kinds the game tells apart: effects on earnings, prices, crates, gems, conveyor
 * speed, taps and merges, then town bonuses, a boost and a hot air balloon.
 */
namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    public enum BonusType
    {
        MultiplyEarnings,
        DropFewCrates,
        MinersDiscount,
        MineIncome,
        GetGems,
        ConveyorSpeed,
        TapEarnings,
        MergeEarnings,
        // Town bonuses counted by achievements.
        MultiplyEarningsWhileColleting,
        MultiplyEarningsWhileColletingRandomTown,
        MultiplyEarningsInTown,
        Boost,
        HotAirBalloon
    }
}
