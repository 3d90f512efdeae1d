/*
 * A bindable pop-up that shows a tip message, optionally at a given position, and closes on the
 * next screen tap. It subscribes to taps in Start and unsubscribes when destroyed.
 */
using System.ComponentModel;
using GalraLio.Shared.Dragging;
using LanvoVel.Shared.Ui;
using UnityWeld.Binding;

namespace GalraLio.Core.Wallet.Views
{
    [UnityWeld.Binding.Binding]
    public sealed class TipPopUp : Window<TipPopUpOptions>, INotifyPropertyChanged
    {
        private string message = "";

        [Inject]
        public UserTappedOnScreen UserTappedOnScreen { private get; set; }
        
        [UnityWeld.Binding.Binding]
        public string Message
        {
            get => message;
            private set
            {
                if (string.Equals(message, value))
                {
                    return;
                }

                message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        /// <summary>
        /// The defaults have an empty message and no position, so the pop-up keeps its prefab
        /// placement.
        /// </summary>
        protected override TipPopUpOptions DefaultOptions =>
            new TipPopUpOptions
            {
                Message = string.Empty,
            };

        protected override void Start()
        {
            base.Start();

            // Once subscribed, any tap anywhere closes the pop-up.
            UserTappedOnScreen.AddListener(OnUserTappedOnScreen);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The null check covers a pop-up destroyed before injection set the signal.
            UserTappedOnScreen?.RemoveListener(OnUserTappedOnScreen);
        }

        private void OnUserTappedOnScreen()
        {
            Close();
        }

        protected override void Prepare()
        {
            Message = Options.Message;
            // Only an explicit position moves the pop-up; otherwise it stays where it was placed.
            if (Options.Position.HasValue)
            {
                transform.position = (Options.Position.Value);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Lets UnityWeld bindings pick up changes to Message.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
