namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    /// <summary>
    /// Applies and removes a bonus's effect; calls are expected in Activate/Deactivate pairs.
    /// </summary>
    public interface IBonusActivator
    {
        void Activate(Bonus bonus);
        void Deactivate(Bonus bonus);
    }
}
