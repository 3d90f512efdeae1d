/*
 * Collects, from a list of addon installers, their non-null logic initializers and every addon's
 * name, both fixed at construction.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace GalraLio.Modules
{
    public class ContextInstallersHolder
    {
        private readonly List<ILogicComponentInitializer> logicInitializer;

        /// <summary>
        /// Returns a new copy on each read, so callers cannot change the stored list.
        /// </summary>
        public List<ILogicComponentInitializer> LogicInitializer => logicInitializer.ToList();

        public List<string> ActiveAddons { get; private set; }
        
        public ContextInstallersHolder(List<IAddonInstaller> addons)
        {
            logicInitializer = addons
                .Select(installer => installer.LogicInitializer)
                .Where(initializer => initializer != null)
                .ToList();

            ActiveAddons = addons.Select(installer => installer.Name).ToList();
        }
    }
}
