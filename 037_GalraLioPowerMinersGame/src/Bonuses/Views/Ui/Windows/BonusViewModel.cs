using System.ComponentModel;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using UnityEngine;
using GalraLio.Shared.Views.Ui;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Bonuses.Views.Ui.Windows
{
    /// <summary>
    /// Binding view model of one bonus: its icon and name. Without a bonus it shows nothing.
    /// </summary>
    [Binding]
    public class BonusViewModel : INotifyPropertyChanged
    {
        public Bonus Bonus { get; protected set; }

        [Binding]
        public Sprite BonusIcon { get; protected set; }

        [Binding]
        public string BonusName => Bonus?.Name() ?? "";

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

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
