/*
 * One config value as given by a source, exposed as its text.
 */
namespace GalraLio.Data.RemoteConfiguration
{
    public interface IConfigValueWrapper
    {
        string StringValue { get; }
    }
}
