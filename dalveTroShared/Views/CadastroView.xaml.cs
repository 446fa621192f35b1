/*
 * Hosts the website's subscription page in a WebView and reacts to its navigation. Each navigation
 * start hides the page behind a spinner, and each completed navigation shows it again. When a
 * completed URL on the same site carries an idusuario query value, the view model logs that user
 * in first. A text-changed handler masks phone entries.
 */
using dalveTro.Domain.Extensions;
using dalveTro.Shared.ViewModels;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dalveTro.Shared.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CadastroView : ContentPage
    {
        private dalveTro.Shared.Services.Navigation.INavigationService _navigationService;
        public CadastroView()
        {
            InitializeComponent();
            // Navigating and Navigated work as a pair: every page load starts with the spinner
            // shown and ends with it hidden by OnNavigatedWebView.
            webview.Navigating += OnChangeURL;
            webview.Navigated += OnNavigatedWebView;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

             await StartLoad();

            FormsToolkit.MessagingService.Current.SendMessage("ChangeToolbar", false);

            // The user id is appended only for a signed-in user with a nonzero Id; otherwise the
            // page opens with just origem=mobile.
            string url = $"{App.URLWebSite}Assinatura?origem=mobile";
            if (App.User != null)
                url += App.User.Id != 0 ? $"&idUsuario={App.User.Id}" : "";

            webview.Source = url;
        }

        private async Task StartLoad()
        {
            load.IsVisible = true;
            load.IsRunning = true;
            webview.IsVisible = false;
        }

        private async Task StopLoad()
        {
            load.IsVisible = false;
            load.IsRunning = false;
            webview.IsVisible = true;
        }

        private async void OnNavigatedWebView(object sender, WebNavigatedEventArgs e)
        {
            // The login runs only for URLs on the app's own site, so a page elsewhere carrying
            // idusuario is ignored; StopLoad runs afterwards either way.
            if (e.Url.Contains("idusuario") && IsFromWebSite(e.Url))
            {
                var query = new Uri(e.Url).ParseQueryString();
                if (query.ContainsKey("idusuario"))
                {
                    var strIdUsuario = query["idusuario"];

                    await (BindingContext as CadastroViewModel).ExecuteLoginByIdCommand(Convert.ToInt32(strIdUsuario));
                }
            }

            await StopLoad();
        }

        private async void OnChangeURL(object sender, WebNavigatingEventArgs e)
        {
            await StartLoad();
        }

        /// <summary>
        /// Same origin means equal scheme and host, ignoring case, and the same port; if either
        /// string is not an absolute URI the result is false.
        /// </summary>
        private static bool IsFromWebSite(string url)
        {
            Uri site, target;
            if (!Uri.TryCreate(App.URLWebSite, UriKind.Absolute, out site) || !Uri.TryCreate(url, UriKind.Absolute, out target))
                return false;

            return string.Equals(site.Scheme, target.Scheme, StringComparison.OrdinalIgnoreCase)
                && string.Equals(site.Host, target.Host, StringComparison.OrdinalIgnoreCase)
                && site.Port == target.Port;
        }

        private void telefoneMask(object sender, EventArgs e)
        {
            var args = e as TextChangedEventArgs;

            if (args.NewTextValue != args.OldTextValue)
            {
                Entry entry = (Entry)sender;

                // The mask is rebuilt from the bare digits on every change, so the handler's own
                // Text assignment fires again, finds the same text and stops.
                string digits = Regex.Replace(args.NewTextValue, @"[^0-9]", "");

                if (digits.Length <= 10)
                {
                    digits = digits.PadRight(10);
                    if (digits.Length > 10)
                        digits = digits.Remove(10);

                    // Padding to 10 lets the inserts land at fixed positions, and the trailing
                    // blanks are trimmed afterwards: 1234567890 gives (12) 3456-7890, and 123
                    // gives (12) 3.
                    digits = digits.Insert(0, "(")
                            .Insert(3, ")")
                            .Insert(4, " ")
                            .Insert(9, "-")
                            .TrimEnd(' ', '.', '-', '(', ')');

                    if (entry.Text != digits)
                        entry.Text = digits;
                }
                else
                {
                    digits = digits.PadRight(11);
                    if (digits.Length > 11)
                        digits = digits.Remove(11);

                    // Digits past 11 are dropped; 12345678901 gives (12) 34567-8901.
                    digits = digits.Insert(0, "(")
                            .Insert(3, ") ")
                            .Insert(10, "-")
                            .TrimEnd(' ', '.', '-', '(', ')');

                    if (entry.Text != digits)
                        entry.Text = digits;
                }
            }
        }

        public async void Voltar(object sender, EventArgs e)
        {
            // The page is popped as a modal only on iOS; on other platforms this does nothing.
            if (Device.RuntimePlatform == Device.iOS)
                await Navigation.PopModalAsync();
        }
    }
}
