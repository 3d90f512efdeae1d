/*
 * Shows an interstitial when a window closes whose type has a WindowMetaAttribute with an Id found
 * as a key in the task data's WindowIdToPlacement map. The mapped value is the placement passed to
 * TryShowAd. A window without the attribute, a missing map or an unmapped Id shows nothing.
 */
using System.Collections.Generic;
using System.Reflection;
using Fenradex.Advertising.Interstitials;
using strange.extensions.signal.impl;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;

namespace GalraLio.PowerMiners.Advertising.Tasks
{
    public sealed class InterstitialWindowClosedTask : InterstitialTask<InterstitialWindowClosedTaskData>
    {
        [Inject]
        public WindowClosed WindowClosed { private get; set; }

        protected internal override void Subscribe()
        {
            base.Subscribe();
            WindowClosed.AddListener(OnWindowClosed);
        }

        protected internal override void UnSubscribe()
        {
            base.UnSubscribe();
            WindowClosed?.RemoveListener(OnWindowClosed);
        }

        private void OnWindowClosed(Window window)
        {
            // The attribute is read by reflection from the window's runtime type on every close.
            var windowMetaAttribute = window.GetType().GetCustomAttribute(typeof(WindowMetaAttribute)) as WindowMetaAttribute;
            
            if (windowMetaAttribute == null)
            {
                return;
            }

            // Data comes from the task data, and an entry without a map skips every window.
            if (Data?.WindowIdToPlacement == null)
            {
                return;
            }

            // Example: if the map holds key A with value P, closing a window with Id A shows
            // placement P, and any other Id is ignored.
            if (!Data.WindowIdToPlacement.TryGetValue(windowMetaAttribute.Id, out var placement))
            {
                return;
            }
            
            TryShowAd(placement);
        }
    }

    public sealed class InterstitialWindowClosedTaskData : InterstitialTaskData<InterstitialWindowClosedTask>
    {
        public Dictionary<string, string> WindowIdToPlacement { get; set; }
    }
}
