// The program's start, standing in for a phone with the app installed: API stand-in, platform stand-in, new App(), text commands on standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Api;
using dalveTro.Domain.Constants;
using dalveTro.Shared;
using dalveTro.Shared.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    /// <summary>
    /// Starts the API stand-in on 127.0.0.1, points the app's settings at it, runs new App() on the
    /// platform stand-in, reads one command a line and after each prints the page on top.
    /// The main thread runs the app's loop: its awaits and timers come back to it.
    /// </summary>
    public static class Program
    {
        static readonly BlockingCollection<object> _work = new BlockingCollection<object>();
        static readonly BlockingCollection<object> _lines = new BlockingCollection<object>();
        static readonly object End = new object();
        static readonly HttpClient _http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        static int _alertsShown;
        static string _shown;

        const string Help = @"commands:
  tap <text>               a button, toolbar item or tappable area, by the text it shows
  type <entry> = <text>    into an entry (by name, placeholder or the label before it); a date field takes dd/MM/yyyy
  pick <picker> = <item>   choose a picker item (picker by name, title or the label before it)
  select <row>             a list row, by its text
  yes | no | ok            answer the alert
  back                     the back button
  web                      the web view loads its address, following redirects
  facebook <id>            the Facebook sign-in (on LoginFacebookView) signs in with this Facebook id
  facebook retorno         Facebook's sign-in page hands back to the app: the back end's Facebook details sign in
  played <seconds>         the video player reports the seconds played
  ended                    the video player reports the end of the video
  wait <seconds>           let time pass (countdowns)
  show                     print the screen again
  # ...                    a comment; end of input ends the program";

        public static void Main(string[] args)
        {
            var dataDir = args.Length > 0 ? Path.GetFullPath(args[0]) : Directory.CreateTempSubdirectory("dalveTro-").FullName;
            var url = ApiServer.Start().Result.Url;
            Configuracao.UrlApi = url + "api/";
            Configuracao.UrlHub = url;
            App.URLWebSite = url;
            Platform.Init(dataDir);
            var loop = new Loop();
            SynchronizationContext.SetSynchronizationContext(loop);
            Platform.MainThread = loop;
            Console.WriteLine($"dalveTro: API stand-in on {url}, device data in {dataDir}; `help` lists the commands");

            Run(() => Platform.Load(new App()));
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    _lines.Add(line);
                _lines.Add(End);
            }) { IsBackground = true }.Start();
            Settle();
            Print(false);

            while (true)
            {
                // Work the app posts while no command is waiting (timers, the hub) may change the screen.
                if (BlockingCollection<object>.TakeFromAny(new[] { _work, _lines }, out var item) == 0)
                {
                    Run((Action)item);
                    Settle();
                    Print(true);
                    continue;
                }
                if (item == End)
                    break;
                var line = ((string)item).Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                if (Console.IsInputRedirected)
                    Console.WriteLine("> " + line);
                string message = null;
                Run(() => message = Execute(line));
                if (message != null)
                {
                    Console.WriteLine(message);
                    continue;
                }
                Settle();
                Print(false);
            }
            Task.Run(() => Application.Current?.SavePropertiesAsync() ?? Task.CompletedTask).Wait();
            Environment.Exit(0);
        }

        /// <summary>
        /// Runs one command line; answers a message when it changed nothing (unknown command or name,
        /// help), else null.
        /// </summary>
        static string Execute(string line)
        {
            var space = line.IndexOf(' ');
            var command = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            var arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            var screen = new TextScreen(Platform.Screen);
            var alert = Platform.PendingAlert;
            switch (command)
            {
                case "help":
                    return Help;
                case "show":
                    return null;
                case "wait":
                    if (!double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                        return "wait <seconds>";
                    Pump(TimeSpan.FromSeconds(seconds));
                    return null;
                case "yes": case "ok": case "no":
                    if (alert == null)
                        return "no alert is waiting";
                    Platform.Answer(command != "no");
                    return null;
            }
            if (alert != null && command is "tap" or "type" or "pick" or "select" or "back" or "web" or "facebook" or "played" or "ended")
                return "an alert is waiting: yes or no";
            if (arg.Length == 0 && new[] { "tap", "type", "pick", "select", "facebook", "played" }.Contains(command))
                return Help.Split('\n').First(l => l.StartsWith("  " + command + " ")).Trim();
            switch (command)
            {
                case "tap":
                    var tap = TextScreen.Find(screen.Taps.Select(t => new[] { t.Text }), arg);
                    if (tap < 0)
                        return $"nothing to tap named \"{arg}\" on this screen";
                    return screen.Taps[tap].Tap() ? null : $"\"{screen.Taps[tap].Text}\" is disabled";
                case "type": case "pick":
                    var eq = arg.IndexOf('=');
                    var kind = command == "type" ? "entry" : "picker";
                    if (eq < 0)
                        return $"{command} <{kind}> = <value>";
                    var name = arg.Substring(0, eq).Trim();
                    var inputs = screen.Inputs.Where(i => i.View is Picker == (command == "pick")).ToList();
                    var input = TextScreen.Find(inputs.Select(i => i.Keys), name);
                    if (input < 0)
                        return $"no {kind} named \"{name}\" on this screen";
                    return Enter(inputs[input].View, arg.Substring(eq + 1).Trim());
                case "select":
                    var row = TextScreen.Find(screen.Rows.Select(r => new[] { r.Text }), arg);
                    if (row < 0)
                        return $"no list row \"{arg}\" on this screen";
                    screen.Rows[row].Select();
                    return null;
                case "back":
                    var main = Application.Current?.MainPage;
                    if (main?.Navigation.ModalStack.Count > 0)
                        Fire(() => main.Navigation.PopModalAsync());
                    else if (main == null || !main.SendBackButtonPressed())
                        return "nothing to go back to";
                    return null;
                case "web":
                    var web = screen.Webs.FirstOrDefault();
                    var source = (web?.Source as UrlWebViewSource)?.Url;
                    if (web == null)
                        return "no web view on this screen";
                    if (source == null)
                        return "the web view has no address";
                    Fire(() => Load(web, source));
                    return null;
                case "facebook":
                    if (!(Platform.Screen is LoginFacebookView))
                        return "no Facebook sign-in on this screen";
                    Fire(() => arg == "retorno" ? App.GetFacebookDetailsRetorno(App.usuarioService) : App.NavigateToProfile(arg));
                    return null;
                case "played": case "ended":
                    var player = screen.Players.FirstOrDefault()?.viewModel;
                    if (player == null)
                        return "no video player on this screen";
                    if (command == "ended")
                        Fire(() => player.ExibirJanelaProxVideo());
                    else if (decimal.TryParse(arg, NumberStyles.Number, CultureInfo.InvariantCulture, out var played))
                        player.tempoVideo = played;
                    else
                        return "played <seconds>";
                    return null;
            }
            return $"unknown command \"{command}\"; `help` lists the commands";
        }

        /// <summary>Types into an entry or date field (TextChanged runs), or picks a picker item.</summary>
        static string Enter(View view, string value)
        {
            switch (view)
            {
                case Entry entry:
                    entry.Text = value;
                    return null;
                case DatePicker date:
                    if (!DateTime.TryParseExact(value, new[] { "dd/MM/yyyy", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var day))
                        return "a date is dd/MM/yyyy";
                    date.Date = day;
                    return null;
                case Picker picker:
                    var item = TextScreen.Find(picker.Items.Select(t => new[] { t }), value);
                    if (item < 0)
                        return $"no item \"{value}\" in this picker";
                    picker.SelectedIndex = item;
                    return null;
            }
            return "cannot type there";
        }

        /// <summary>
        /// The web view renderer's part: loads the address over HTTP, following redirects; each address
        /// raises Navigating before it is asked for (a cancel stops there) and Navigated after.
        /// </summary>
        static async Task Load(WebView web, string url)
        {
            var source = web.Source;
            void Navigated(WebNavigationResult result) => web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url, result));
            for (int hop = 0; hop < 10; hop++)
            {
                var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
                web.SendNavigating(navigating);
                if (navigating.Cancel)
                    return;
                HttpResponseMessage response;
                try { response = await _http.GetAsync(url); }
                catch (Exception e)
                {
                    TextScreen.Loaded.AddOrUpdate(web, Tuple.Create(source, url, "", "could not load: " + e.Message));
                    Navigated(WebNavigationResult.Failure);
                    return;
                }
                var status = (int)response.StatusCode;
                if (status >= 300 && status < 400 && response.Headers.Location != null)
                {
                    Navigated(WebNavigationResult.Success);
                    url = new Uri(new Uri(url), response.Headers.Location).ToString();
                    continue;
                }
                var html = await response.Content.ReadAsStringAsync();
                var options = RegexOptions.Singleline | RegexOptions.IgnoreCase;
                var body = Regex.Match(html, "<body[^>]*>(.*)</body>", options);
                var text = Regex.Replace(body.Success ? body.Groups[1].Value : html, "<(script|style)[^>]*>.*?</\\1>|<[^>]+>|\\s+", " ", options);
                var title = Regex.Match(html, "<title[^>]*>(.*?)</title>", options).Groups[1].Value;
                TextScreen.Loaded.AddOrUpdate(web, Tuple.Create(source, $"{url} ({status})", WebUtility.HtmlDecode(title).Trim(), Regex.Replace(WebUtility.HtmlDecode(text), "\\s+", " ").Trim()));
                Navigated(response.IsSuccessStatusCode ? WebNavigationResult.Success : WebNavigationResult.Failure);
                return;
            }
        }

        /// <summary>Prints alerts shown since the last print, then the screen; if onlyIfChanged, only when something did.</summary>
        static void Print(bool onlyIfChanged)
        {
            var pending = Platform.PendingAlert;
            var text = string.Join(Environment.NewLine, new TextScreen(Platform.Screen).Lines);
            if (pending != null)
                text += $"{Environment.NewLine}alert waiting \"{pending.Title}\": {pending.Message} {Buttons(pending)} (yes / no)";
            var alerts = Platform.Alerts.Skip(_alertsShown).Where(a => a != pending).ToList();
            if (onlyIfChanged && text == _shown && alerts.Count == 0)
                return;
            _alertsShown = Platform.Alerts.Count;
            alerts.ForEach(a => Console.WriteLine($"alert \"{a.Title}\": {a.Message} {Buttons(a)}"));
            Console.WriteLine(text);
            _shown = text;
        }

        static string Buttons(AlertArguments alert) => string.Join(" ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => $"[{b}]"));

        /// <summary>Runs what the app posted until it has been quiet a moment.</summary>
        static void Settle()
        {
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed < TimeSpan.FromSeconds(30) && _work.TryTake(out var work, 300))
                Run((Action)work);
        }

        /// <summary>Runs what the app posts for the given time.</summary>
        static void Pump(TimeSpan time)
        {
            var end = DateTime.UtcNow + time;
            for (TimeSpan left; (left = end - DateTime.UtcNow) > TimeSpan.Zero;)
                if (_work.TryTake(out var work, left))
                    Run((Action)work);
        }

        /// <summary>Runs an action, or starts a task, printing what it throws as the app's error.</summary>
        static void Run(Action action)
        {
            try { action(); }
            catch (Exception e) { Error(e); }
        }

        static async void Fire(Func<Task> start)
        {
            try { await start(); }
            catch (Exception e) { Error(e); }
        }

        static void Error(Exception e) => Console.WriteLine($"! {e.GetBaseException().GetType().Name}: {e.GetBaseException().Message}");

        /// <summary>The main thread's loop: what is posted to it runs there, in order.</summary>
        class Loop : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => _work.Add((Action)(() => d(state)));

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
