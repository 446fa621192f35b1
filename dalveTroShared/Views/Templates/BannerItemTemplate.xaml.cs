/*
 * Code-behind for a banner item view whose only work is loading its XAML layout.
 */
using dalveTro.Shared.ViewModels;
using Microsoft.AspNet.SignalR.Client;
using Xamarin.Forms;

namespace dalveTro.Shared.Views.Templates
{
	public partial class BannerItemTemplate : ContentView
	{
		public BannerItemTemplate ()
		{
			InitializeComponent ();
		}
	}
}
