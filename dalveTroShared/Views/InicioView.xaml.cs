using dalveTro.Shared.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dalveTro.Shared.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InicioView : ContentPage
    {
        #region Construtores

        /// <summary>
        /// Construtor da tela de início
        /// </summary>
		public InicioView ()
		{
			InitializeComponent ();
		}

        #endregion

        #region Metodos

        /// <summary>
        /// Este método é invocado quando a página aparecer
        /// </summary>
        protected override void OnAppearing()
        {
            // Sent on every appearance, so the title bar is hidden again when returning from a
            // screen that shows it.
            base.OnAppearing();

            //Ocultar a barra de título padrão
            FormsToolkit.MessagingService.Current.SendMessage<bool>("ChangeToolbar", false);
            FormsToolkit.MessagingService.Current.SendMessage<Color>("ToolbarColor", Color.Black);
            // Only subscribers using InicioView as the sender type and the "modoRetrato" key
            // receive this.
            MessagingCenter.Send<InicioView>(this, "modoRetrato");
        }
        #endregion
    }
}
