using GalraLio.PowerMiners.Game.Miners.Bonuses;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Bonuses.Views.Ui.Windows
{
    /// <summary>
    /// A bonus the player has not unlocked yet, shown as what building unlocks.
    /// </summary>
    [Binding]
    public class LockedBonusViewModel : BonusViewModel
    {
        public LockedBonusViewModel(Bonus bonus) : base(bonus)
        {
        }
    }
}
