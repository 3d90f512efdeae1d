/*
 * Declares config parsing: JSON text into T, and one string into another.
 */
namespace GalraLio.Shared.Data.Serialization
{
    public interface IConfigParser
    {
        T ParseJson<T>(string text);

        string ParseFromString(string input);
    }
}
