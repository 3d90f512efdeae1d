/*
 * A popup that shows one message text, bound to its view through UnityWeld, and closes on a
 * background click, on Back or through its bound CloseWindow.
 */
using System.ComponentModel;
using UnityWeld.Binding;

namespace LanvoVel.Shared.Ui.Windows
{
    /// <summary>
    /// A popup showing one message; a click on the background or Back closes it.
    /// </summary>
    [Binding, WindowMeta("InfoPopUp")]
    public class InfoPopUp : Window<InfoPopUpOptions>, INotifyPropertyChanged
    {
        private string text = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        [Binding]
        public string Text
        {
            get => text;
            private set
            {
                // Equal text raises no PropertyChanged, so bindings refresh only on a real change.
                if (text == value)
                    return;
                text = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text)));
            }
        }

        public override bool IsPopup => true;

        public override bool CloseOnBackgroundClick => true;

        protected override InfoPopUpOptions DefaultOptions => new InfoPopUpOptions { Text = string.Empty };

        /// <summary>
        /// Runs in Open before the fade-in, so the text is set before the popup shows.
        /// </summary>
        protected override void Prepare()
        {
            Text = Options.Text;
        }

        [Binding]
        public void CloseWindow()
        {
            Close();
        }
    }
}
