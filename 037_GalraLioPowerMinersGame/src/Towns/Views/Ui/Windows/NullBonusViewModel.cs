/*
 * Empty bonus model that serves as a placeholder before any building's bonus is shown.
 */
namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    using Bonuses.Views.Ui.Windows;
    using UnityWeld.Binding;

    [Binding]
    public class NullBonusViewModel : BonusViewModel
    {
    }
}
