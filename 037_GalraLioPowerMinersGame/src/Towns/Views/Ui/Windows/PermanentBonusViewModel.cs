namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    using Bonuses.Views.Ui.Windows;
    using Logic;
    using GalraLio.Shared.Views.Ui;
    using UnityWeld.Binding;

    /// <summary>
    /// Shows the building's current passive bonus; its icon is looked up by the bonus's type.
    /// </summary>
    [Binding]
    public class PermanentBonusViewModel : BonusViewModel
    {
        public PermanentBonusViewModel(Building building, IBuildingImageProvider provider)
        {			
            Bonus = building.CurrentPassiveBonus;
            BonusIcon = Icons.Get<BonusIcons>().IconByType(Bonus.Type);
        }
    }
}
