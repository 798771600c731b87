using System;
using System.ComponentModel;

namespace WPFCommon
{
    /// <summary>
    /// Base of a window's view model: change notices for bindings, and RequestClose, which the
    /// window answers by closing.
    /// </summary>
    public class WindowViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler RequestClose;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
