namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    using Bonuses.Views.Ui.Windows;
    using Logic;
    using GalraLio.Shared.Views.Ui;
    using UnityWeld.Binding;

    /// <summary>
    /// Sets only the bonus icon, looked up by the bonus's type.
    /// </summary>
    [Binding]
    public class PermanentBonusViewModel : BonusViewModel
    {
        public PermanentBonusViewModel(Building building, IBuildingImageProvider provider)
        {			
            BonusIcon = Icons.Get<BonusIcons>().IconByType(Bonus.Type);
        }
    }
}
