using System.ComponentModel;

namespace WPFCommon
{
    /// <summary>
    /// A row shown by id and title, with change notices for bindings.
    /// </summary>
    public class IdTitleViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int Id { get; }
        public string Title { get; }

        public IdTitleViewModel(int id, string title)
        {
            Id = id;
            Title = title;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
