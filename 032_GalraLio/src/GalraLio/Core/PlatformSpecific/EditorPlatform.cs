/*
 * Supplies editor-time platform values: a blank analytics key and secret, and a store page address
 * built from the URL-escaped application identifier.
 */
using UnityEngine;

namespace GalraLio.Core.PlatformSpecific
{
    public class EditorPlatform : Platform
    {
        public override string GameAnalyticsGameKey => string.Empty;

        public override string GameAnalyticsGameSecret => string.Empty;

        protected override string StoreUrl =>
            $"http://play.google.com/store/apps/details?id={WWW.EscapeURL(Application.identifier)}";
    }
}
