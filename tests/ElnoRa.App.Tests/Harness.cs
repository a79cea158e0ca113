using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using ElnoRa.App.Helpers;
using ElnoRa.GymService;
using ElnoRa.Phone;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Plugin.Connectivity;
using Plugin.Settings;
using Xunit;

// The app's static state (Application.Current, BaseService, Session, settings) is shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElnoRa.App.Tests
{
    /// <summary>
    /// The gym service stand-in on a free loopback port, with fresh seed data for each test class.
    /// </summary>
    public sealed class Gym : IDisposable
    {
        readonly WebApplication app;

        public Gym()
        {
            app = GymServer.Create(new[] { "--urls", "http://127.0.0.1:0" });
            app.StartAsync().GetAwaiter().GetResult();
            Address = app.Urls.First() + "/";
            Http = new HttpClient { BaseAddress = new Uri(Address) };
        }

        public string Address { get; }

        /// <summary>
        /// What the service holds.
        /// </summary>
        internal Datos Datos => app.Services.GetRequiredService<Datos>();

        public HttpClient Http { get; }

        public string Get(string path) => Http.GetStringAsync(path).GetAwaiter().GetResult();

        public void Dispose() => app.DisposeAsync().AsTask().GetAwaiter().GetResult();
    }

    /// <summary>
    /// Runs the real App on the phone stand-in against the gym, and drives it as a member does.
    /// </summary>
    public abstract class AppTest : IClassFixture<Gym>, IDisposable
    {
        protected const string Martin = "30111222", Laura = "30222333", Sofia = "30333444", Diego = "30444555";
        protected const string MartinId = "c1000000-0000-0000-0000-000000000001";
        protected readonly Gym gym;
        protected Phone.Phone phone;
        readonly string settingsFile = Path.Combine(Path.GetTempPath(), "elnora-test-" + Guid.NewGuid() + ".json");

        protected AppTest(Gym gym)
        {
            this.gym = gym;
        }

        /// <summary>
        /// Starts the app as a new process would. With a document, the member signed in at the
        /// gym in an earlier run, so the settings hold both.
        /// </summary>
        protected string Start(string documento = null)
        {
            phone?.Dispose();
            Session.Clear();
            CrossConnectivity.Reset();
            CrossSettings.FilePath = settingsFile;
            if (documento != null)
            {
                Settings.NombreGymSettings = "Gimnasio Fénix";
                Settings.GymServiceRestSettings = gym.Address;
                Settings.NumeroDocumentoSettings = documento;
                Settings.TipoDocumentoSettings = 1;
            }
            phone = Phone.Phone.Start(settingsFile, gym.Address);
            return phone.Screen;
        }

        protected string Do(string command) => phone.Do(command);

        /// <summary>
        /// An address where no service answers: a loopback port that nothing listens on.
        /// </summary>
        internal static string Down()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        /// <summary>
        /// The part of the screen from the first line holding text on.
        /// </summary>
        protected static string From(string screen, string text)
        {
            var at = screen.IndexOf(text, StringComparison.Ordinal);
            Assert.True(at >= 0, "'" + text + "' is not on the screen:\n" + screen);
            return screen.Substring(at);
        }

        protected static void InOrder(string screen, params string[] texts)
        {
            var positions = texts.Select(t => screen.IndexOf(t, StringComparison.Ordinal)).ToList();
            Assert.True(positions.All(p => p >= 0) && positions.SequenceEqual(positions.OrderBy(p => p)),
                "expected in this order: " + string.Join(" | ", texts) + "\n" + screen);
        }

        protected static string Day(int days) => DateTime.Today.AddDays(days).ToString("dd/MM/yyyy");

        public void Dispose()
        {
            phone?.Dispose();
            File.Delete(settingsFile);
        }
    }
}
