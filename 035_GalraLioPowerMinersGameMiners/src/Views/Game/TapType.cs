/*
 * Kinds of tap: on the mine or on the conveyor.
 */
namespace GalraLio.PowerMiners.Game.Miners.Views.Game
{
    public enum TapType
    {
        Mine,
        Conveyor
    }
}
