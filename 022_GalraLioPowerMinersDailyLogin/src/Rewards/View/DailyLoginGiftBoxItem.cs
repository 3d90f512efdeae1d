/*
 * Bindable view model for one entry shown inside the opened gift box window, holding a description
 * and an icon. Its setters raise PropertyChanged only when the value actually changes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.DailyLogin.Rewards.View
{
    [Binding]
    public sealed class DailyLoginGiftBoxItem : INotifyPropertyChanged
    {
        private string _description;
        private Sprite _icon;

        [Binding]
        public string Description
        {
            get { return _description; }
            private set
            {
                // Equal text returns early, so bound views are not refreshed when nothing changed.
                if (string.Equals(_description, value))
                    return;

                _description = value;
                OnPropertyChanged();
            }
        }

        [Binding]
        public Sprite Icon
        {
            get { return _icon; }
            private set
            {
                if (Equals(_icon, value))
                    return;

                _icon = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Values are set through the private setters, but no handler can be attached yet, so no
        /// event fires here.
        /// </summary>
        public DailyLoginGiftBoxItem(string description, Sprite icon)
        {
            Description = description;
            Icon = icon;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
