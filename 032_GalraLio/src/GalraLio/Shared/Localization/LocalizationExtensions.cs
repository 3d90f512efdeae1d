namespace GalraLio.Shared.Localization
{
    public static class LocalizationExtensions
    {
        /// <summary>
        /// The text of this key in the current language, or the key itself when it has none.
        /// </summary>
        public static string Localize(this string key) => L10n.Localize(key);

        public static string Localize(this string key, params object[] args) => L10n.Localize(key, args);
    }
}
