/*
 * Code-behind for the about box view; it only loads its XAML.
 */
namespace KSRApp.Views
{
    public partial class AboutBoxView
    {
        public AboutBoxView()
        {
            InitializeComponent();
        }
    }
}
