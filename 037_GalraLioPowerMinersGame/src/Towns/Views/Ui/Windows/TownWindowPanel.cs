/*
 * The contract for a tab hosted by TownWindow, with the options that choose the first tab and a
 * do-nothing default panel. Prepare and CleanUp bracket a panel's active period. CloseAction is
 * assigned by the host after Prepare. Coin and buck display both default to hidden.
 */
using System;
using System.ComponentModel;
using LanvoVel.Shared.Ui;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    public abstract class TownWindowPanel
    {
        public abstract string HeaderKey { get; }

        public abstract void Prepare();
        public abstract void CleanUp();
        public Action CloseAction { get; set; }
        public virtual bool ShowCoins => false;
        public virtual bool ShowBucks => false;
    }

    public class TownWindowOptions : IWindowOptions
    {
        /// <summary>
        /// When true, TownWindow opens on the buildings tab; otherwise it opens on the boosters
        /// tab.
        /// </summary>
        public bool ShowBuilding { get; set; }
    }

    [Binding]
    public class NullTownWindowPanel : TownWindowPanel, INotifyPropertyChanged
    {
        public override string HeaderKey => "nullKey";

        public override void Prepare()
        {
        }

        public override void CleanUp()
        {
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
