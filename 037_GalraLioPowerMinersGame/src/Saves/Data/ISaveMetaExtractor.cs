/*
 * Derives a SaveMeta summary from a whole save for comparison.
 */
namespace GalraLio.PowerMiners.Game.Saves.Data
{
    public interface ISaveMetaExtractor
    {
        SaveMeta GetMeta(SaveModel model);
    }
}
