using System;
using strange.extensions.command.impl;
using LanvoVel.Shared.Ui;
using UnityEngine;

namespace LanvoVel.Fairychef.Strange.Commands
{
    /// <summary>
    /// Covers the screen with the splash before a complete reload; the sequence waits until the
    /// splash is shown. A splash that cannot be shown is logged and the reload goes on without it.
    /// </summary>
    public class ShowSplashCommand : Command
    {
        [Inject]
        public Splash Splash { get; set; }

        public override void Execute()
        {
            Retain();
            try
            {
                Splash.Show(Release);
            }
            catch (Exception e)
            {
                Debug.LogError($"The splash could not be shown, the reload goes on without it: {e}");
                Release();
            }
        }
    }
}
