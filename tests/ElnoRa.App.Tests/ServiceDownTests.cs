/*
 * Checks that when the gym directory or the gym service stops answering, the app shows an alert,
 * marked by the "*** " prefix, instead of the Failed text, and then carries on. Each test starts
 * the app normally. It then points a static address, or a saved setting, at Down(), a loopback
 * port where nothing listens.
 */
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using Xunit;

namespace ElnoRa.App.Tests
{
    /// <summary>
    /// What the app does when the gym directory or its gym service stops answering: the page says
    /// so and the app goes on.
    /// </summary>
    public class ServiceDownTests : AppTest
    {
        public ServiceDownTests(Gym gym) : base(gym) { }

        /// <summary>
        /// Text that must never appear on any screen in these tests.
        /// </summary>
        const string Failed = "La app falló";

        [Fact]
        public void AGymListThatCannotLoadAlertsAndTheSearchStillWorks()
        {
            Start();
            // Set after Start, so only the calls made from here on go to the dead address.
            BaseService.DIRECTORYADDRESS = Down();

            Assert.Contains("*** Error!!", Do("tap Elegir Gimnasio"));
            Do("tap OK");
            // Typing into the search after the failed load must still update the page.
            var screen = Do("type Buscar=gim");
            Assert.DoesNotContain(Failed, screen);
            Assert.Contains("Buscar: gim", screen);
        }

        [Fact]
        public void AStartWithTheServiceDownAlertsOnTheMainPage()
        {
            // The first Start sets the settings file path. The writes below then land in the file
            // that the second Start reads at launch.
            Start();
            Settings.GymServiceRestSettings = Down();
            Settings.NumeroDocumentoSettings = Martin;
            Settings.TipoDocumentoSettings = 1;
            Start();

            var screen = Do("screen");
            Assert.DoesNotContain(Failed, screen);
            Assert.Contains("== Inicio ==", screen);
            // The alert is titled Inicio and appears over the main page.
            Assert.Contains("*** Inicio", screen);
            Do("tap Aceptar");
            Do("tap menú");
            Assert.DoesNotContain(Failed, Do("tap Inicio"));
        }

        [Fact]
        public void ModuleGatesThatCannotAskForSurveysAlertAndStay()
        {
            Start(Martin);
            BaseService.BASEADDRESS = Down();

            // Before a module opens, the tile asks the service about pending surveys. When that
            // call fails, the app must alert and stay on the home page.
            var tile = Do("tap Turnos");
            Assert.DoesNotContain(Failed, tile);
            Assert.Contains("*** Inicio", tile);
            Assert.Contains("== Inicio ==", Do("tap Aceptar"));
            Do("tap menú");
            var menu = Do("tap Medidas Corporales");
            Assert.DoesNotContain(Failed, menu);
            Assert.Contains("*** ", menu);
        }

        [Fact]
        public void ACarnetThatCannotLoadAlerts()
        {
            Start(Martin);
            BaseService.BASEADDRESS = Down();

            var screen = Do("tap carnet.png");
            Assert.DoesNotContain(Failed, screen);
            Assert.Contains("*** ", screen);
        }

        [Fact]
        public void ACancellationThatCannotReachTheServiceAlertsAndTheBookingStays()
        {
            Start(Martin);
            Do("tap Turnos");
            Do("date Fecha=" + Day(1));
            Do("tap Sala 1");
            // The service goes down only after the class page is open, so only the cancel call
            // fails.
            BaseService.BASEADDRESS = Down();

            var screen = Do("tap ANULAR");
            Assert.Contains("*** ", screen);
            // The refusal for a cancellation inside its time limit must not stand in for the
            // network error.
            Assert.DoesNotContain("No puedes cancelar", screen);
            Assert.Contains("(ANULAR)", Do("tap Aceptar"));
        }

        [Fact]
        public void AMessageThatCannotBeSentAlertsItsCauseAndIsNotShownAsSent()
        {
            Start(Martin);
            Do("tap menú");
            Do("tap Profesores");
            Do("tap Ana López");
            BaseService.BASEADDRESS = Down();
            Do("type Entry=Llevo todo, gracias");

            var screen = Do("tap Enviar");
            Assert.Contains("*** Ana López", screen);
            // This is BaseService's fixed message for a failure without a body. It must not appear
            // here, because the alert has to give the real cause.
            Assert.DoesNotContain("No puedes reservar turnos", screen);
            var chat = Do("tap Aceptar");
            Assert.Contains("Entry: Llevo todo, gracias", chat);
            // A sent message shows as a "- [n] text" row. The typed text must stay in the entry
            // and must not become a row.
            Assert.DoesNotMatch(@"- \[\d+\] Llevo todo", chat);
        }

        [Fact]
        public void NewsThatCannotLoadSayComingSoonAndClose()
        {
            Start(Martin);
            BaseService.BASEADDRESS = Down();

            // When the news cannot load, a coming-soon dialog appears, and Aceptar returns to the
            // main page.
            Assert.Contains("Próximamente vas a poder leer noticias", Do("tap chat.png"));
            Assert.Contains("== Inicio ==", Do("tap Aceptar"));
        }
    }
}
