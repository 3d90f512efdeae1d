/*
 * Shows a purchase-failure message: Prepare copies the text from the window options into the
 * bindable Message property, whose setter raises PropertyChanged so UnityWeld bindings refresh,
 * and CloseWidow lets a bound control close the window.
 */
using JetBrains.Annotations;
using System.ComponentModel;
using LanvoVel.Shared.Ui;
using UnityWeld.Binding;

namespace GalraLio.Core.Shop.Store.Views
{
    [Binding]
    public sealed class InAppProcessingFailedWindow : Window<InAppProcessingFailedWindowOptions> , INotifyPropertyChanged
    {
        /// <summary>
        /// Текст с описанием ошибки.
        /// </summary>
        [UsedImplicitly(ImplicitUseTargetFlags.WithMembers), Binding]
        public string Message
        {
            get { return message; }
            private set
            {
                // Equal values return early, so bound views get no redundant change notifications.
                if (string.Equals(message, value)) { return; }
                message = value;
                OnPropertyChanged("Message");
            }
        }
        /// <summary>
        /// Starts empty so bindings read a non-null string before the first assignment.
        /// </summary>
        private string message = string.Empty;

        /// <summary>
        /// Метод, закрывающий окно.
        /// </summary>
        [UsedImplicitly(ImplicitUseTargetFlags.WithMembers), Binding]
        public void CloseWidow()
        {
            Close();
        }

        /// <summary>
        ///Дополнительные параметры запуска при открытии окна. 
        /// </summary>
        protected override InAppProcessingFailedWindowOptions DefaultOptions { get { return new InAppProcessingFailedWindowOptions(); } }

        /// <summary>
        /// Метод, в котором происходит иницилизация данных.
        /// </summary>
        protected override void Prepare()
        {
            // With DefaultOptions the Message option is never set, so this assigns null and still
            // notifies, because null differs from the empty string.
            Message = Options.Message;
        }

        /// <summary>
        /// Keeps the event's delegate field out of serialization.
        /// </summary>
        [field: System.NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            // The local copy stops a handler that unsubscribes between the check and the call from
            // causing a null call.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
