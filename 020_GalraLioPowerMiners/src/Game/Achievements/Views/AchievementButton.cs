/*
 * Button that opens the achievement window through the shared window-opener component.
 */
using GalraLio.Shared.Ui.Components;

namespace GalraLio.PowerMiners.Game.Achievements.Views
{
    public sealed class AchievementButton : WindowOpener<AchievementWindow> { }
}
