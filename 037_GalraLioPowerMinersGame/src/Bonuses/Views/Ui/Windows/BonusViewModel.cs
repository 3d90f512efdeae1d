using System.ComponentModel;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using UnityEngine;
using GalraLio.Shared.Views.Ui;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Bonuses.Views.Ui.Windows
{
    /// <summary>
    /// Binding view model of one bonus: its icon, name and what it gives. Without a bonus it shows
    /// nothing.
    /// </summary>
    [Binding]
    public class BonusViewModel : INotifyPropertyChanged
    {
        public Bonus Bonus { get; protected set; }

        [Binding]
        public Sprite BonusIcon { get; protected set; }

        [Binding]
        public string BonusName => Bonus?.Name() ?? "";

        [Binding]
        public string BonusValue => ValueOf(Bonus);

        [Binding]
        public bool HasBonus => Bonus != null;

        public event PropertyChangedEventHandler PropertyChanged;

        protected BonusViewModel()
        {
        }

        protected BonusViewModel(Bonus bonus)
        {
            Bonus = bonus;
            BonusIcon = bonus == null ? null : Icons.Get<BonusIcons>()?.IconByType(bonus.Type);
        }

        /// <summary>
        /// Tells the bindings that every value may have changed.
        /// </summary>
        public virtual void Refresh() => OnPropertyChanged(string.Empty);

        /// <summary>
        /// "+25%" for a percent bonus, "x2" for a multiplier, the amount for an instant one.
        /// </summary>
        protected static string ValueOf(Bonus bonus)
        {
            var descriptor = bonus?.Descriptor;
            if (descriptor == null)
                return "";
            if (descriptor.Percents != 0f)
                return $"+{descriptor.Percents:0.#}%";
            if (descriptor.Multiplier != 0f)
                return $"x{descriptor.Multiplier:0.#}";
            return descriptor.Amount != 0d ? $"+{descriptor.Amount:0.#}" : "";
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
