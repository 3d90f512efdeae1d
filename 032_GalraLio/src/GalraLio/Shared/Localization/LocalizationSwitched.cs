using strange.extensions.signal.impl;

namespace GalraLio.Shared.Localization
{
    /// <summary>
    /// Raised once L10n holds the texts of the newly chosen language; the game then reloads
    /// completely so every view shows them.
    /// </summary>
    public class LocalizationSwitched : Signal
    {
    }
}
