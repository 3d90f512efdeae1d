using System;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Bonuses.Views.Ui.Windows
{
    /// <summary>
    /// A bonus with its time left while active and, when given, the bonus of the next level.
    /// </summary>
    [Binding]
    public class ContinuousBonusViewModel : BonusViewModel
    {
        private readonly Action<Bonus> onClick;

        /// <summary>
        /// Shows no bonus.
        /// </summary>
        public static ContinuousBonusViewModel Default => new ContinuousBonusViewModel(null, bonus => { }, null);

        public Bonus NextLevelBonus { get; }

        [Binding]
        public string NextLevelValue => ValueOf(NextLevelBonus);

        [Binding]
        public bool HasNextLevel => NextLevelBonus != null;

        [Binding]
        public bool IsActive => Bonus != null && Bonus.IsActive();

        [Binding]
        public string TimeLeft
        {
            get
            {
                if (!(Bonus is ContinuousBonus continuous) || !continuous.IsActive() || continuous.IsPermanent)
                    return "";
                var left = continuous.ActiveTimeLeft;
                return left.TotalHours >= 1
                    ? $"{(int) left.TotalHours}:{left.Minutes:00}:{left.Seconds:00}"
                    : $"{left.Minutes:00}:{left.Seconds:00}";
            }
        }

        public ContinuousBonusViewModel(Bonus bonus, Action<Bonus> onClick, Bonus nextLevelBonus) : base(bonus)
        {
            this.onClick = onClick;
            NextLevelBonus = nextLevelBonus;
        }

        [Binding]
        public void Click() => onClick?.Invoke(Bonus);
    }
}
