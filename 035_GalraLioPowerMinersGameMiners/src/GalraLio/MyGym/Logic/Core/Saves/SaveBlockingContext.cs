namespace GalraLio.MyGym.Logic.Core.Saves
{
    /// <summary>
    /// Who blocks saving. Saving is allowed only while no context blocks it; InitialState blocks
    /// from start-up until the loaded game has started.
    /// </summary>
    public enum SaveBlockingContext
    {
        InitialState,
        MineSwitch,
        OfflineBonus,
        SocialNetworkConnecting
    }
}
