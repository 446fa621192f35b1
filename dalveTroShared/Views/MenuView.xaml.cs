/*
 * Hands a tapped menu category to the view model's open command, then clears the list selection.
 */
using System;
using System.Threading.Tasks;
using dalveTro.Domain.Entities;
using dalveTro.Shared.ViewModels;
using Xamarin.Forms;

namespace dalveTro.Shared.Views
{
    public partial class MenuView : ContentPage
    {
        public MenuView()
        {
            InitializeComponent();
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            var item = args.SelectedItem as Categoria;

            if (item == null)
                return;

            // The cast throws unless BindingContext is a MenuViewModel.
            var viewmodel = (MenuViewModel)BindingContext;
            viewmodel.CommandAbrirItemCommand.Execute(item);

            await Task.Delay(500);

            // Clearing re-raises this event with null, which the early return ignores, so the same
            // category can be tapped again.
            Listmenu.SelectedItem = null;
        }
    }
}
