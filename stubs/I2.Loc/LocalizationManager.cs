// Plain stand-in for I2 Localization (namespace I2.Loc). The game imports the namespace but localises
// through its own L10n class; this keeps the current language only.
namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string CurrentLanguage { get; set; } = "English";
    }
}
