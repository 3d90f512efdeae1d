namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    /// <summary>
    /// A collected bonus waiting in the inventory.
    /// </summary>
    public class BonusInventorySlot
    {
        public Bonus Bonus { get; set; }
    }
}
