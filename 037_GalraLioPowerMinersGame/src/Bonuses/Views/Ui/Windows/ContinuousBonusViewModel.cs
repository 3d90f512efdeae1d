using System;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Bonuses.Views.Ui.Windows
{
    /// <summary>
    /// A bonus and, when given, the bonus of the next level.
    /// </summary>
    [Binding]
    public class ContinuousBonusViewModel : BonusViewModel
    {
        /// <summary>
        /// Shows no bonus.
        /// </summary>
        public static ContinuousBonusViewModel Default => new ContinuousBonusViewModel(null, bonus => { }, null);

        public Bonus NextLevelBonus { get; }

        public ContinuousBonusViewModel(Bonus bonus, Action<Bonus> onClick, Bonus nextLevelBonus) : base(bonus)
        {
            NextLevelBonus = nextLevelBonus;
        }
    }
}
