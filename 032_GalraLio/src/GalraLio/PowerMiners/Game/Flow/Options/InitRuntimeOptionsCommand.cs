/*
 * Scans the process arguments once and turns each option-like argument into a RuntimeOption on the
 * injected options. It logs them when any were found.
 */
using System;
using LanvoVel.Frame.Shared.Utils.RuntimeOptions;
using strange.extensions.command.impl;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Flow.Options
{
    /// <summary>
    /// Fills the runtime options from the command line the application was started with:
    /// "-name value", "--name=value", or a bare "-flag" (value "true").
    /// </summary>
    public class InitRuntimeOptionsCommand : Command
    {
        [Inject]
        public IRuntimeOptions RuntimeOptions { get; set; }

        public override void Execute()
        {
            string[] args = Environment.GetCommandLineArgs();

            // The first argument is the executable itself.
            for (int i = 1; i < args.Length; i++)
            {
                string arg = args[i];
                if (!IsOptionName(arg))
                    continue;

                string name = arg.TrimStart('-');
                string value = "true";

                // For "--size=3", TrimStart gives "size=3" and the split yields the name "size"
                // and the value "3".
                int separator = name.IndexOf('=');
                if (separator >= 0)
                {
                    value = name.Substring(separator + 1);
                    name = name.Substring(0, separator);
                }
                else if (i + 1 < args.Length && !IsOptionName(args[i + 1]))
                {
                    // A following argument that is not an option name becomes the value and is
                    // consumed, so "-level 4" gives level=4 and the loop skips "4".
                    value = args[++i];
                }

                // An argument of only dashes, like "--", leaves an empty name and is dropped.
                if (name.Length > 0)
                    RuntimeOptions.AddOption(new RuntimeOption(name, value));
            }

            if (RuntimeOptions.Options.Count > 0)
                Debug.Log("Runtime options: " + string.Join(", ", RuntimeOptions.Options));
        }

        /// <summary>
        /// A minus before a digit, as in "-5", counts as a value, so negative numbers can follow an
        /// option.
        /// </summary>
        private static bool IsOptionName(string arg) => arg.Length > 1 && arg[0] == '-' && !char.IsDigit(arg[1]);
    }
}
