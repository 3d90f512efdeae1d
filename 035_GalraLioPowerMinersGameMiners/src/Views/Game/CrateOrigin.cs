/*
 * Sources a crate can come from, used to tag where each crate originated.
 */
namespace GalraLio.PowerMiners.Game.Miners.Views.Game
{
    public enum CrateOrigin
    {
        Loading,
        Shop,
        Tutorial,
        FreeBox,
        Debug,
        MinerUpgrade,
        Balloon,
        CoolStuff,
        DailyLogin
    }
}
