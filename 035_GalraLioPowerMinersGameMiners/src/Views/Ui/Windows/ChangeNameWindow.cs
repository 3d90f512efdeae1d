/*
 * Lets the player type a new name, validates it while it is typed, and saves it on Continue. Start
 * loads the stored name through the name provider. Each edit to the bound Name stores the text and
 * runs the validator asynchronously; the result tints the frame and fills the error text. Continue
 * submits the current text through the provider, shows the result the same way, and closes the
 * window only when the update succeeds.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Fenradex.Player;
using JetBrains.Annotations;
using GalraLio.Shared.Ui.Components;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
    [Binding]
    sealed class ChangeNameWindow : Window, INotifyPropertyChanged
    {
        [SerializeField]
        private Color errorColor = default;

        [SerializeField]
        private Color defaultColor = default;

        private Color _frameColor;

        [Binding]
        public Color FrameColor
        {
            get => _frameColor;
            private set
            {
                if (_frameColor.Equals(value))
                {
                    return;
                }

                _frameColor = value;
                OnPropertyChanged();
            }
        }

        [Binding]
        public string Name
        {
            get => playerName;
            set
            {
                if (playerName == value)
                {
                    return;
                }

                SetName(value);
                OnPropertyChanged();
            }
        }

        [Binding]
        public string Error
        {
            get => _error;
            private set
            {
                if (_error == value)
                {
                    return;
                }

                _error = value;
                OnPropertyChanged();
            }
        }

        private string _error = string.Empty;
        private string playerName = string.Empty;

        [Inject]
        public IPlayerNameProvider NameProvider { private get; set; }

        [Inject]
        public IPlayerNameValidator NameValidator { private get; set; }

        protected override void Start()
        {
            base.Start();
            SetDefault();
        }

        /// <summary>
        /// Writes playerName directly instead of going through Name, so the loaded name is not
        /// validated. The change notification is raised by hand once the load completes.
        /// </summary>
        private async void SetDefault()
        {
            FrameColor = defaultColor;
            playerName = await NameProvider.LoadName();
            OnPropertyChanged(nameof(Name));
        }

        private async void SetName(string playerNewName)
        {
            // Assigned before the first await, so the Name getter already returns the new text
            // when the setter raises its notification.
            playerName = playerNewName;
            
            UpdateNameResult nameResult = await NameValidator.Validate(playerNewName);
            
            UpdateView(nameResult);
        }

        [Binding]
        public void CloseWindow()
        {
            Close();
        }

        [Binding]
        public async void Continue()
        {
            UpdateNameResult nameResult = await NameProvider.UpdateName(playerName);
            UpdateView(nameResult);
            
            if (nameResult.IsSuccessful)
            {
                Close();
            }
        }
        
        private void UpdateView(UpdateNameResult result)
        {
            // A success restores the default frame and clears the error; a failure with a null
            // ErrorMessage shows an empty error text rather than null.
            FrameColor = result.IsSuccessful ? defaultColor : errorColor;
            Error = result.IsSuccessful ? string.Empty : result.ErrorMessage ?? string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
