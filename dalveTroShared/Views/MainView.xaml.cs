/*
 * Code-behind for the master-detail shell page; only loads its XAML layout.
 */
using Xamarin.Forms;

namespace dalveTro.Shared.Views
{
    public partial class MainView : MasterDetailPage
    {
        public MainView()
        {
            InitializeComponent();
        }
    }
}
