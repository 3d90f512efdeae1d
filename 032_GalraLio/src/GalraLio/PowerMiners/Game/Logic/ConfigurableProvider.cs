/*
 * Collects arbitrary objects registered through AddObjectToConfigure and hands them out as a
 * snapshot, bound as the single IConfigurableProvider of its context.
 */
using System.Collections.Generic;
using System.Linq;
using strange.extensions.injector.api;
using GalraLio.Data.RemoteConfiguration;

namespace GalraLio.PowerMiners.Game.Logic {
    [Implements(typeof(IConfigurableProvider), InjectionBindingScope.SINGLE_CONTEXT)]
    public class ConfigurableProvider : IConfigurableProvider {
        /// <summary>
        /// ToList builds a new list on each read, so callers may keep adding objects while they
        /// enumerate an earlier result.
        /// </summary>
        public IEnumerable<object> Configurables => configurables.ToList();

        private readonly List<object> configurables = new List<object>();

        public void AddObjectToConfigure(object obj) {
            configurables.Add(obj);
        }
    }
}
