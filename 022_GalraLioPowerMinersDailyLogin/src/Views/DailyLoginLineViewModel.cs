/*
 * Bindable view model for a row of day items. It wraps the given item view models in an observable
 * list that is built once, in the constructor.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.DailyLogin.Views
{
    [Binding]
    public sealed class DailyLoginLineViewModel : INotifyPropertyChanged
    {
        private ObservableList<DailyLoginItemViewModel> items;

        [Binding]
        public ObservableList<DailyLoginItemViewModel> Items
        {
            get => items;
            private set
            {
                // Compares list references, so only replacing the list raises a change here.
                if (Equals(items, value)) return;
                items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        public DailyLoginLineViewModel(IEnumerable<DailyLoginItemViewModel> items)
        {
            // The sequence is wrapped in a new list once; no other code here replaces it.
            Items = new ObservableList<DailyLoginItemViewModel>(items);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
