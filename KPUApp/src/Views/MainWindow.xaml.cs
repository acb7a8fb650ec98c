namespace KPUApp.Views
{
    public partial class MainWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        // The base file name box hands each key to the view model, which names the output files by it.
        private void BaseFileName_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            ((KPUApp.ViewModels.MainWindowViewModel)DataContext).SetBaseFileName(e.Key);
        }
    }
}
