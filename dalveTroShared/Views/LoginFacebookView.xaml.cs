using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dalveTro.Shared.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginFacebookView : ContentPage
    {
        #region Construtores

        /// <summary>
        /// Construtor da tela de login pelo Facebook
        /// </summary>
		public LoginFacebookView ()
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
            // Sent on every appearance, so the title bar that the start screen hides comes back
            // each time this page is shown.
            base.OnAppearing();

            //Exibir a barra de título padrão
            FormsToolkit.MessagingService.Current.SendMessage<bool>("ChangeToolbar", true);

        }
        #endregion
    }
}
