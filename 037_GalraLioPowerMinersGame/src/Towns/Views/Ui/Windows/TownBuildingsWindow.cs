/*
 * A window with no content of its own beyond property-change notification, which lets UnityWeld
 * bindings attach to it.
 */
using System;
using System.ComponentModel;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    [WindowMeta("TownBuildingsWindow")]
    [Binding]
    public class TownBuildingsWindow : Window,INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
