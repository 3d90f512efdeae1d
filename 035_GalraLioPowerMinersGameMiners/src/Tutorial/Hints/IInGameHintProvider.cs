/*
 * Contract that supplies an in-game hint.
 */
namespace GalraLio.PowerMiners.Game.Miners.Tutorial.Hints
{
    public interface IInGameHintProvider
    {
        InGameHint GetHint();
    }
}
