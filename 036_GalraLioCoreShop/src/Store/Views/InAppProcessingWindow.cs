using System.ComponentModel;
using JetBrains.Annotations;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using UnityWeld.Binding;

namespace GalraLio.Core.Shop.Store.Views
{
    /// <summary>
    /// Класс, отвечающий за окно-индикатор процесса обработки покупки inApp.
    /// </summary>
    [WindowIgnorePauseAttribute, Binding]
    public sealed class InAppProcessingWindow : Window<InAppProcessingWindowOptions> , INotifyPropertyChanged
    {
        /// <summary>
        /// Текст, отображаемый в индикаторе, информирующий пользователя о получении покупки.
        /// </summary>
        [UsedImplicitly(ImplicitUseTargetFlags.WithMembers), Binding]
        public string Message
        {
            get { return message; }
            private set
            {
                // Equal text returns early so bound views are not refreshed without a change.
                if (string.Equals(message, value)) { return; }
                message = value;
                OnPropertyChanged("Message");
            }
        }
        /// <summary>
        /// Starts empty so bindings read a non-null string before Prepare runs.
        /// </summary>
        private string message = string.Empty;

        /// <summary>
        /// Дополнительные параметры открытия окна.
        /// </summary>
        protected override InAppProcessingWindowOptions DefaultOptions { get { return new InAppProcessingWindowOptions { Message = string.Empty }; } }

        /// <summary>
        /// Метод, в котором происходит иницилизация данных.
        /// </summary>
        protected override void Prepare()
        {
            // Prepare copies the text from the options; DefaultOptions supplies an empty string
            // when none is given.
            Message = Options.Message;
        }

        [field: System.NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            // The handler is copied locally so a concurrent unsubscribe cannot null it between
            // check and call.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
