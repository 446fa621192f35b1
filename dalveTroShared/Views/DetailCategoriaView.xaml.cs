/*
 * Code-behind for a page that makes the iOS navigation bar translucent while shown when its parent
 * is a NavigationPage, and reverses that on leaving. Both transitions publish toolbar messages
 * through the shared messaging service. Tapping a list row passes the selected Video to the view
 * model's open command, then clears the selection.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using FormsToolkit;
using System;
using dalveTro.Shared.ViewModels;
using dalveTro.Domain.Entities;
using System.Threading.Tasks;

namespace dalveTro.Shared.Views
{
    public partial class DetailCategoriaView : ContentPage
    {
        public DetailCategoriaView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only a NavigationPage that is the direct parent is changed; any other parent leaves
            // the bar untouched.
            if (Parent is Xamarin.Forms.NavigationPage navPage)
            {
                navPage.On<iOS>().EnableTranslucentNavigationBar();
            }

            FormsToolkit.MessagingService.Current.SendMessage<bool>("ChangeToolbar", true);
            FormsToolkit.MessagingService.Current.SendMessage<Xamarin.Forms.Color>("ToolbarColor", Color.Black);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Reverses the translucency set in OnAppearing for the other pages in that navigation
            // stack.
            if (Parent is Xamarin.Forms.NavigationPage navPage)
            {
                navPage.On<iOS>().DisableTranslucentNavigationBar();
            }

            FormsToolkit.MessagingService.Current.SendMessage<bool>("ChangeToolbar", true);
            FormsToolkit.MessagingService.Current.SendMessage<Xamarin.Forms.Color>("ToolbarColor", Color.Black);
        }

        private async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            // Returns early for anything that is not a Video, including the null selection that
            // the clear below triggers.
            if (!(args.SelectedItem is Video video))
                return;

            ((DetailCategoriaViewModel)BindingContext).CommandAbrirItemCommand.Execute(video);

            // The row stays highlighted for half a second before the clear, and clearing lets the
            // same row fire selection again.
            await Task.Delay(500);
            categorias.SelectedItem = null;
        }
    }
}
