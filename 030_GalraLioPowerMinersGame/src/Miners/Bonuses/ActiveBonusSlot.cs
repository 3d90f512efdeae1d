namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    /// <summary>
    /// One of the limited slots an activated bonus runs in; an empty slot has no bonus.
    /// </summary>
    public class ActiveBonusSlot
    {
        public bool Unlocked { get; set; }
        public Bonus Bonus { get; set; }
        public bool IsEmpty => Bonus == null || !Bonus.IsActive();
    }
}
