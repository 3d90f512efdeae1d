/*
 * Opens a profile either in its native app through a custom link scheme or on the website. The
 * factory methods fill in the prefixes for two services. Callers set TryToOpenApp to try the app
 * first.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace GalraLio.Utils
{
    public class AppOrWebsiteOpener
    {
        public static AppOrWebsiteOpener Facebook(string id)
        {
            return new AppOrWebsiteOpener()
            {
                IdToOpen = id,
                AppPrefix = "fb://page/?id=",
                WebSitePrefix = "https://www.facebook.com/"
            };
        }
        
        public static AppOrWebsiteOpener Instagram(string id)
        {
            return new AppOrWebsiteOpener()
            {
                IdToOpen = id,
                AppPrefix = "instagram://user?username=",
                WebSitePrefix = "https://www.instagram.com/"
            };
    }

        public string AppPrefix { get; set; }
        public string WebSitePrefix { get; set; }

        public string IdToOpen { get; set; }
        public bool TryToOpenApp { get; set; }
        
        /// <summary>
        /// Returns true only when the app was tried and the game lost focus after the await, which
        /// is taken to mean the app opened. If focus is still held, the website opens instead and
        /// false is returned.
        /// </summary>
        public async Task<bool> OpenAsync()
        {
            if (!TryToOpenApp)
            {
                OpenWebsite();
                return false;
            }

            OpenApp();

            await 1;
            
            if (Application.isFocused)
            {
                OpenWebsite();
                return false;
            }
            
            return true;
        }

        private void OpenWebsite()
        {
            Application.OpenURL(WebSitePrefix + IdToOpen);
        }

        private void OpenApp()
        {
            Application.OpenURL(AppPrefix + IdToOpen);
        }
    }
}
