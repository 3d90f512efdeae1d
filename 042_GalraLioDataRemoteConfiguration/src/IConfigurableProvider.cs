using System.Collections.Generic;

namespace GalraLio.Data.RemoteConfiguration
{
    /// <summary>
    /// The config objects that ApplyFetchedConfigsCommand fills from the fetched configuration.
    /// </summary>
    public interface IConfigurableProvider
    {
        IEnumerable<object> Configurables { get; }

        void AddObjectToConfigure(object obj);
    }
}
