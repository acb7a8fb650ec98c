/*
 * Builds the main window's view model from the equipment, protocol, task, tag type and COM port
 * lists at startup, then shows the window bound to it.
 */
using System.Windows;
using KPUApp.Helpers;
using KPUApp.ViewModels;
using KPUApp.Views;

namespace KPUApp
{
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            var viewModel = new MainWindowViewModel(EquipmentHelper.BuildEquipmentList(), ListHelper.BuildProtocolList(),
                ListHelper.BuildTaskList(), ListHelper.BuildTagTypeList(), ListHelper.BuildComPortList());
            new MainWindow { DataContext = viewModel }.Show();
        }
    }
}
