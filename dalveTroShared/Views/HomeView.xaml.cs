using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dalveTro.Shared.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeView : ContentPage
    {
        /// <summary>
        /// Shows that it is loading while HomeViewModel reads the stored user again.
        /// </summary>
		public HomeView ()
		{
			InitializeComponent ();
		}
    }
}
