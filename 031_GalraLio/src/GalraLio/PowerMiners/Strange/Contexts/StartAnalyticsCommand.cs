using Fenradex.Analytics;
using strange.extensions.command.impl;
using System;
using UnityEngine;

namespace GalraLio.PowerMiners.Strange.Contexts
{
    /// <summary>
    /// Keeps the StartApp sequence waiting until analytics has finished starting up.
    /// </summary>
    internal class StartAnalyticsCommand : Command
    {
        [Inject] public IAnalytics Analytics { get; set; }

        public override async void Execute()
        {
            // Retain holds the sequence open across the await, and Release lets it move on. If
            // Init throws, the error is logged and Release still runs so the sequence continues.
            Retain();
            try
            {
                await Analytics.Init();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                Release();
            }
        }
    }
}
