/*
 * Starts the app: it sets up plugins and navigation, keeps the signed-in user as JSON in the
 * persisted application properties, and chooses a screen from that user's account state. The
 * constructor assigns the static navigation and user services that every static method here
 * depends on, so those methods work only after an App instance exists. It also hooks
 * Hubs.Desconectar so that a remote disconnect shows an alert, clears the stored user and returns
 * to InicioViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using dalveTro.Shared.Services.Navigation;
using dalveTro.Shared.ViewModels.Base;
using dalveTro.Shared.ViewModels;
using System.Threading.Tasks;
using System;
using dalveTro.Domain.Constants;
using Newtonsoft.Json;
using Microsoft.AspNet.SignalR.Client;
using dalveTro.Service.Online.Contracts.Specifics;
using dalveTro.Service.Online;
using dalveTro.Domain.Entities;
using DLToolkit.Forms.Controls;

namespace dalveTro.Shared
{
    public partial class App : Application
	{

        public static INavigationService navigationService { get; set; }
        public static IUsuarioServiceOnline usuarioService { get; set; }

        public static string URLWebSite = "http://website.example/";

        /// <summary>
        /// Each read deserializes the stored JSON again, so it returns a new object. Changes to
        /// that object are not kept until it is assigned back to User.
        /// </summary>
        public static Usuario User
        {
            get
            {
                // A missing key and a stored null both make the getter return null.
                if (!App.Current.Properties.ContainsKey("user"))
                    return null;

                object obj;
                App.Current.Properties.TryGetValue("user", out obj);
                if (obj == null)
                    return null;

                return JsonConvert.DeserializeObject<Usuario>(obj.ToString());
            }
            set
            { 
                if (value != null)
                {                    
                    string jsonUser = JsonConvert.SerializeObject(value); 

                    App.Current.Properties["user"] = jsonUser;        
                }
                else
                {
                    // Clearing the user stores null under the key rather than removing it, which
                    // the getter's null check handles.
                    App.Current.Properties["user"] = null;        
                }

                // The save runs on a background task that is not awaited, so the setter returns
                // before the properties are written.
                Task.Run(async () => { await App.Current.SavePropertiesAsync(); });
            }
        }

        public static string fb_app_id { get; set; }
        public static string fb_app_secret { get; set; }
        public static double DisplayScreenWidth = 0;
        public static double DisplayScreenHeight = 0;
        public static double DisplayScaleFactor = 0;

        public App ()
		{
			InitializeComponent ();

            InitPlugins();
            InitNavigation();

            Hubs.Initialize();

            // The callback goes through the main thread because it shows an alert and navigates.
            Hubs.Desconectar = () => {

                Device.BeginInvokeOnMainThread(async () => {

                    await App.Current.MainPage.DisplayAlert("Ops!", "Sessão finalizada! Você conectou em outro dispositivo.", "OK");

                    User = null;

                    await navigationService.NavigateToAsync<InicioViewModel>();

                });
            
            };
		}

        /// <summary>
        /// Sends a stored user to HomeViewModel with that user as the parameter, and sends anyone
        /// else to InicioViewModel.
        /// </summary>
        public static async Task CheckStartPage()
        {
            if (User != null)               
                await navigationService.NavigateToAsync<HomeViewModel>(User);
            else           
                await navigationService.NavigateToAsync<InicioViewModel>();            
        }

        public static Action HideLoginView
        {
            get
            {                
                // Each read builds a new delegate that pops the current modal page.
                return () => Application.Current.MainPage.Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Convert.ToInt64 turns a null id into 0 and throws FormatException on non-numeric text.
        /// </summary>
        public static async Task NavigateToProfile(string id)
        {
            Usuario user = new Usuario()
            {
                Facebook_ID = Convert.ToInt64(id)
            };

            Usuario retorno = await usuarioService.Login(user);

            // The message is shown only when the login result has no positive Id.
            await IsAdimplente(retorno, "Facebook não vinculado a um perfil");


        }

        /// <summary>
        /// An Id above zero counts as a found account and is stored as User before branching. For
        /// example, IsAdimplente false and IsExpirado true skips the first two branches and offers
        /// renewal.
        /// </summary>
        public static async Task IsAdimplente(Usuario retorno, string erro)
        {

            if (retorno.Id > 0)
            {
                User = retorno;

                if (!retorno.IsAdimplente && !retorno.IsExpirado)
                {
                    if( await Application.Current.MainPage.DisplayAlert("Ops!", "Você ainda não completou seu cadastro, deseja terminar?", "Sim", "Não" ))
                        await navigationService.NavigateToAsync<CadastroViewModel>();
                }
                else if (retorno.IsAdimplente)
                {
                    // Reads User.Id from the value stored a few lines above, which deserializes it
                    // again.
                    await Hubs.SFHubProxy.Invoke("Connected", User.Id);

                    await navigationService.NavigateToAsync<MainViewModel>(retorno);
                }
                else //Expirado
                {
                    if (await Application.Current.MainPage.DisplayAlert("Ops!", "Assinatura expirada! Deseja renovar?", "Sim", "Não"))                    
                        await navigationService.NavigateToAsync<CadastroViewModel>();
                }
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Atenção", erro, "OK");
            }
        }

        private void InitPlugins()
        {
            FlowListView.Init();
        }

        /// <summary>
        /// Resolves both services from Locator and returns the navigation initialization task.
        /// </summary>
        Task InitNavigation()
        {

            navigationService = Locator.Instance.Resolve<INavigationService>();
            usuarioService = Locator.Instance.Resolve<IUsuarioServiceOnline>();
            return navigationService.InitializeAsync();
        }

        public static async Task GetFacebookDetailsRetorno(IUsuarioServiceOnline usuarioServiceOnline)
        {
            FacebookDetails details = await usuarioServiceOnline.GetFacebookDetails();

            // If no details come back, null is passed on and becomes Facebook_ID 0.
            await NavigateToProfile(details?.Id);
        }

        /// <summary>
        /// The lifecycle overrides are empty, so starting, sleeping and resuming add no behavior
        /// here.
        /// </summary>
        protected override void OnStart ()
		{
		}

		protected override void OnSleep ()
		{            

		}

		protected override void OnResume ()
		{            
		}

	}
}
