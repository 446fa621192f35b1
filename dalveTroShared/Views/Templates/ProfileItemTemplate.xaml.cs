using Xamarin.Forms;

namespace dalveTro.Shared.Views.Templates
{
	public partial class ProfileItemTemplate : ContentView
	{
		/// <summary>
		/// One profile of the who-is-watching grid; its content comes from the XAML.
		/// </summary>
		public ProfileItemTemplate ()
		{
			InitializeComponent ();
		}
	}
}
