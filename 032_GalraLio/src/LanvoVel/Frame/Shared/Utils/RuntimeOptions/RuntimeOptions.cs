using System;
using System.Collections.Generic;

namespace LanvoVel.Frame.Shared.Utils.RuntimeOptions
{
    /// <summary>
    /// The options of this run; an option added again under the same name (case ignored) replaces
    /// the earlier one.
    /// </summary>
    public class RuntimeOptions : IRuntimeOptions
    {
        public List<RuntimeOption> Options { get; } = new List<RuntimeOption>();

        public void AddOption(RuntimeOption option)
        {
            Options.RemoveAll(existing => string.Equals(existing.Name, option.Name, StringComparison.OrdinalIgnoreCase));
            Options.Add(option);
        }
    }
}
