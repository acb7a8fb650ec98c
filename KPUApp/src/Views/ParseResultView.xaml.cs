/*
 * Code-behind for the parse result view; it only loads its XAML.
 */
namespace KPUApp.Views
{
    public partial class ParseResultView
    {
        public ParseResultView()
        {
            InitializeComponent();
        }
    }
}
