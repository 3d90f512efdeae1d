/*
 * StrangeIoC view that raises PropertyChanged when a subclass calls OnPropertyChanged.
 */
using System.ComponentModel;

namespace LanvoVel.Shared.Ui
{
    public class WindowViewModel : strange.extensions.mediation.impl.View, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps the null check and the call on the same delegate if a handler
            // unsubscribes between them.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
