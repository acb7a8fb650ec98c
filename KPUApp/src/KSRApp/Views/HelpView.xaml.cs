/*
 * Code-behind for the help view; it only loads its XAML.
 */
namespace KSRApp.Views
{
    public partial class HelpView
    {
        public HelpView()
        {
            InitializeComponent();
        }
    }
}
