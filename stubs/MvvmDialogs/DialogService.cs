/*
 * Replacement for the package MvvmDialogs, which no registry here serves: a view model shows a
 * modal window of type T for a dialog view model, owned by the window whose DataContext is the
 * owner view model. Only the members the code calls.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace MvvmDialogs
{
    public interface IModalDialogViewModel : INotifyPropertyChanged
    {
        bool? DialogResult { get; }
    }

    public interface IDialogService
    {
        bool? ShowDialog<T>(INotifyPropertyChanged ownerViewModel, IModalDialogViewModel viewModel) where T : Window;
    }

    public class DialogService : IDialogService
    {
        public bool? ShowDialog<T>(INotifyPropertyChanged ownerViewModel, IModalDialogViewModel viewModel) where T : Window
        {
            var dialog = (T)System.Activator.CreateInstance(typeof(T));
            dialog.DataContext = viewModel;
            dialog.Owner = Application.Current?.Windows.Cast<Window>().FirstOrDefault(w => ReferenceEquals(w.DataContext, ownerViewModel));
            return dialog.ShowDialog();
        }
    }
}
