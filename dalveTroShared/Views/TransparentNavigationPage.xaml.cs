/*
 * A navigation page whose bar colour, back button and bar visibility follow messages from the
 * FormsToolkit messaging service; the root-page constructor registers the three subscriptions.
 */
using System;
using Xamarin.Forms;

namespace dalveTro.Shared.Views
{
	public partial class TranspatentNavigationPage : NavigationPage
	{
		public TranspatentNavigationPage ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Only this constructor subscribes. A page built with the parameterless one ignores
		/// ToolbarColor, BackButtonVisible and NavigationBarVisible.
		/// </summary>
		public TranspatentNavigationPage(Page root) : base(root)
        {
            InitializeComponent();

            FormsToolkit.MessagingService.Current.Subscribe<Color>("ToolbarColor", (page, color) =>
            {
                BarBackgroundColor = color;
            });

            FormsToolkit.MessagingService.Current.Subscribe<bool>("BackButtonVisible", (page, visible) =>
            {
                // Each message sets this on whichever page is on top when it arrives, so pages
                // pushed later keep their own setting until another message comes.
                SetHasBackButton(CurrentPage, visible);
            });

            FormsToolkit.MessagingService.Current.Subscribe<bool>("NavigationBarVisible", (page, visible) =>
            {
                NavigationPage.SetHasNavigationBar(CurrentPage, visible);
            });
        }
	}
}
