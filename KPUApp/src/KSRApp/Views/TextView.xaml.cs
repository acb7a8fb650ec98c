/*
 * Code-behind for the text view; it only loads its XAML.
 */
namespace KSRApp.Views
{
    public partial class TextView
    {
        public TextView()
        {
            InitializeComponent();
        }
    }
}
