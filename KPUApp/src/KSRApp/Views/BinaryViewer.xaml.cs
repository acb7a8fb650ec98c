/*
 * Code-behind for the binary viewer; it only loads its XAML.
 */
namespace KSRApp.Views
{
    public partial class BinaryViewer
    {
        public BinaryViewer()
        {
            InitializeComponent();
        }
    }
}
