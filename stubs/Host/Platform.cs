// Stands in for a phone platform's Xamarin.Forms backend (none is served): device services, stored properties, alerts, pages on screen.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using dalveTro.Contracts.Repository.Offline.Config;
using Newtonsoft.Json;
using SQLite.Net.Interop;
using SQLite.Net.Platform;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    /// <summary>
    /// What a phone platform gives Xamarin.Forms, for one device whose files live in a folder.
    /// Init, then Load the app, as a platform's LoadApplication does.
    /// </summary>
    public static class Platform
    {
        static readonly object _subscriber = new object();
        static Application _app;
        static List<Page> _visible = new List<Page>();

        /// <summary>Folder of the stored properties and the offline store.</summary>
        public static string DataDir { get; private set; }

        /// <summary>Scripted answers (true: accept) to alerts that offer a choice, taken in turn.</summary>
        public static Queue<bool> Answers { get; } = new Queue<bool>();

        /// <summary>Every alert shown, in order.</summary>
        public static List<AlertArguments> Alerts { get; } = new List<AlertArguments>();

        /// <summary>An alert with a choice that no scripted answer met; Answer settles it.</summary>
        public static AlertArguments PendingAlert { get; private set; }

        /// <summary>The main thread's loop, where the host runs one: BeginInvokeOnMainThread from another thread posts there.</summary>
        public static SynchronizationContext MainThread { get; set; }

        /// <summary>
        /// Sets up the device: services, stored properties and offline store in dataDir. Clears
        /// the alerts, the answers and the pages on screen of any earlier run.
        /// </summary>
        public static void Init(string dataDir)
        {
            Directory.CreateDirectory(dataDir);
            DataDir = dataDir;
            Answers.Clear();
            Alerts.Clear();
            PendingAlert = null;
            _app = null;
            _visible = new List<Page>();

            Device.PlatformServices = new PlatformServices();
            Device.Info = new HostDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.Register<IDeserializer, PropertiesFile>();
            DependencyService.Register<IRepositoryConfig, RepositoryConfig>();

            MessagingCenter.Unsubscribe<Page, AlertArguments>(_subscriber, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(_subscriber, Page.AlertSignalName, (page, alert) =>
            {
                Alerts.Add(alert);
                // An alert with only a cancel button is settled as false at once here, whereas on
                // a platform it stays open until the user dismisses it.
                if (alert.Accept == null)
                    alert.SetResult(false);
                else if (Answers.Count > 0)
                    alert.SetResult(Answers.Dequeue());
                else
                    PendingAlert = alert;
            });
        }

        /// <summary>Answers the pending alert (true: accept).</summary>
        public static void Answer(bool accept)
        {
            var alert = PendingAlert;
            PendingAlert = null;
            alert?.SetResult(accept);
        }

        /// <summary>
        /// Shows the app: from here on its pages are rendered as they come on screen.
        /// </summary>
        public static T Load<T>(T app) where T : Application
        {
            _app = app;
            app.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) Sync(); };
            app.ModalPushed += (s, e) => Sync();
            app.ModalPopped += (s, e) => Sync();
            Sync();
            return app;
        }

        /// <summary>
        /// The page on top: the current page of the navigation pages, over any modal page.
        /// </summary>
        public static Page Screen
        {
            get
            {
                Sync();
                var page = _visible.FirstOrDefault();
                while (page is NavigationPage navigation)
                    page = navigation.CurrentPage;
                return page;
            }
        }

        /// <summary>
        /// Plays the renderers' part: pages coming on screen are enabled and get OnAppearing,
        /// pages leaving it get OnDisappearing.
        /// </summary>
        static void Sync()
        {
            var root = _app?.MainPage;
            var visible = Visible(root?.Navigation.ModalStack.LastOrDefault() ?? root).ToList();
            foreach (var page in visible)
            {
                page.IsPlatformEnabled = true;
                page.PropertyChanged -= OnPageChanged;
                page.PropertyChanged += OnPageChanged;
            }
            var leaving = _visible.Except(visible).Reverse().ToList();
            var coming = visible.Except(_visible).ToList();
            _visible = visible;
            leaving.ForEach(page => page.SendDisappearing());
            coming.ForEach(page => page.SendAppearing());
        }

        static void OnPageChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(NavigationPage.CurrentPage) || e.PropertyName == nameof(MasterDetailPage.Detail))
                Sync();
        }

        static IEnumerable<Page> Visible(Page page)
        {
            if (page == null)
                return Enumerable.Empty<Page>();
            var inner = page is NavigationPage navigation ? Visible(navigation.CurrentPage)
                : page is MasterDetailPage main ? Visible(main.Master).Concat(Visible(main.Detail))
                : Enumerable.Empty<Page>();
            return new[] { page }.Concat(inner);
        }

        class PlatformServices : IPlatformServices
        {
            static readonly HttpClient _http = new HttpClient();

            /// <summary>
            /// Always false in this stub, unlike a platform, which answers whether the caller is
            /// off its UI thread.
            /// </summary>
            public bool IsInvokeRequired => false;

            public OSAppTheme RequestedTheme => OSAppTheme.Dark;

            /// <summary>
            /// The platform is fixed to Android and the theme to dark, so OnPlatform values and
            /// theme bindings resolve as on a dark-mode Android device, whatever device runs this.
            /// </summary>
            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action)
            {
                if (MainThread == null || SynchronizationContext.Current == MainThread)
                    action();
                else
                    MainThread.Post(_ => action(), null);
            }

            public Ticker CreateTicker() => new HostTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

            /// <summary>
            /// Every named color gives Color.Default here, unlike Android, which maps the name to a
            /// system color.
            /// </summary>
            public Color GetNamedColor(string name) => Color.Default;

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: case NamedSize.Caption: return 12;
                    case NamedSize.Medium: case NamedSize.Subtitle: return 16;
                    case NamedSize.Large: return 20;
                    case NamedSize.Header: case NamedSize.Title: return 24;
                    default: return 14;
                }
            }

            /// <summary>
            /// Every view measures as 0 by 0 here, unlike a platform, which measures the native
            /// control.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => _http.GetStreamAsync(uri, cancellationToken);

            public IIsolatedStorageFile GetUserStoreForApplication() => new StorageFolder();

            /// <summary>
            /// Opening a link throws NotSupportedException here, where a platform would open the
            /// address.
            /// </summary>
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();

            /// <summary>
            /// Quitting throws NotSupportedException here, where a platform would close the app.
            /// </summary>
            public void QuitApplication() => throw new NotSupportedException();

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => BeginInvokeOnMainThread(() => { if (!callback()) timer.Dispose(); }), null, interval, interval);
            }
        }

        /// <summary>The app's own storage (the image cache): the folder "storage" in DataDir.</summary>
        class StorageFolder : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(DataDir, "storage", path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.None);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        class HostTicker : Ticker
        {
            Timer _timer;

            protected override void EnableTimer() => _timer = new Timer(_ => SendSignals(), null, 16, 16);

            protected override void DisableTimer() => _timer?.Dispose();
        }

        class HostDeviceInfo : DeviceInfo
        {
            /// <summary>
            /// One fixed screen of 1080 by 1920 pixels at scale 3, unlike a platform, which reads
            /// the real display.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);

            public override Size ScaledScreenSize => new Size(360, 640);

            public override double ScalingFactor => 3;
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>Application.Properties, kept as JSON in DataDir.</summary>
        class PropertiesFile : IDeserializer
        {
            static readonly object _lock = new object();

            static string FilePath => Path.Combine(DataDir, "properties.json");

            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                lock (_lock)
                {
                    IDictionary<string, object> properties = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, object>();
                    return Task.FromResult(properties);
                }
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                lock (_lock)
                    File.WriteAllText(FilePath, JsonConvert.SerializeObject(properties));
                return Task.CompletedTask;
            }
        }

        class RepositoryConfig : IRepositoryConfig
        {
            public ISQLitePlatform Plataforma { get; } = new SQLitePlatformGeneric();

            public string Diretorio => DataDir;
        }
    }
}
