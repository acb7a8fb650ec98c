/*
 * Base for view models: RaisePropertyChanged tells bound views that a property changed, and does
 * nothing when nothing listens.
 */
using System.ComponentModel;

namespace KSRApp.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
