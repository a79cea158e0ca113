// Stand-in for the phone's platform: what Forms.Init and the Android renderers would give the
// shared app (platform services, system resources, toasts). Nothing is drawn.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ElnoRa.App.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ElnoRa.Phone
{
    sealed class PlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();
        readonly MainLoop loop;
        readonly Action<string> log;

        public PlatformServices(MainLoop loop, Action<string> log)
        {
            this.loop = loop;
            this.log = log;
        }

        public bool IsInvokeRequired => !loop.IsMainThread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(_ => action(), null);

        public Ticker CreateTicker() => new NoTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "").ToLowerInvariant();
            }
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: case NamedSize.Title: return 20;
                case NamedSize.Header: return 24;
                default: return 14;
            }
        }

        /// <summary>
        /// Every name gives Color.Default here, where the Android platform looks the name up among
        /// the system colours.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await http.GetAsync(uri, cancellationToken);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync();
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStore(Path.Combine(Path.GetTempPath(), "elnora-phone-store"));

        public void OpenUriAction(Uri uri) => log("Abre " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => loop.Post(__ =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }, null), null, interval, interval);
        }

        public void QuitApplication() => log("La app se cerró");

        /// <summary>
        /// Every view measures 100 by 20 here, whatever it holds and whatever the constraints;
        /// Android measures the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));

        sealed class NoTicker : Ticker
        {
            /// <summary>
            /// The ticker never starts, so nothing sends its ticks and Forms animations driven by
            /// it do not advance, unlike Android, whose ticker fires once a frame.
            /// </summary>
            protected override void EnableTimer() { }

            protected override void DisableTimer() { }
        }
    }

    /// <summary>
    /// The app's private storage (the image cache uses it), kept in a folder.
    /// </summary>
    sealed class FolderStore : IIsolatedStorageFile
    {
        readonly string root;

        public FolderStore(string root)
        {
            this.root = root;
            Directory.CreateDirectory(root);
        }

        string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    sealed class SystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary, where the Android platform supplies the system styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// The app's IToast, which the platform projects implement: here the text goes to the log.
    /// </summary>
    sealed class Toast : IToast
    {
        readonly Action<string> log;

        public Toast(Action<string> log)
        {
            this.log = log;
        }

        public void Long(string message) => log("Toast: " + message);

        public void Short(string message) => log("Toast: " + message);
    }
}
