/*
 * Covers launching the app, choosing the gym and signing in. What a start shows depends on the
 * saved settings: with a gym address and a document it opens the main page, and otherwise the
 * sign-in page. Choosing a gym writes its address into the settings and its colours into the app
 * resources. Each test checks both the screen and the settings or static state left behind.
 */
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using Xamarin.Forms;
using Xunit;

namespace ElnoRa.App.Tests
{
    /// <summary>
    /// Starting the app, choosing the gym and signing in.
    /// </summary>
    public class StartTests : AppTest
    {
        public StartTests(Gym gym) : base(gym) { }

        [Fact]
        public void FirstStartAsksToSignInAndALaterStartOpensTheSavedGym()
        {
            Assert.Contains("== Ingresar ==", Start());

            Settings.GymServiceRestSettings = gym.Address;
            Settings.NumeroDocumentoSettings = Martin;
            // Clearing the static address shows that the start itself restores it from the saved
            // gym setting.
            BaseService.BASEADDRESS = null;
            var screen = Start();

            Assert.Contains("== Inicio ==", screen);
            Assert.Contains("▸ Turnos", screen);
            Assert.Equal(gym.Address, BaseService.BASEADDRESS);
        }

        [Fact]
        public void ChoosingTheGymSavesItAndTakesItsColours()
        {
            Start();
            var list = Do("tap Elegir Gimnasio");
            InOrder(list, "Atlas Training Club", "Gimnasio Fénix", "Power House Gym", "Pulso Gimnasio");

            var screen = Do("tap Gimnasio Fénix");

            Assert.Contains("== Ingresar ==", screen);
            Assert.Contains("Gimnasio Fénix", screen);
            Assert.Equal(gym.Address, Settings.GymServiceRestSettings);
            // Choosing the gym also sets the app-wide Primary and PrimaryDark resources to that
            // gym's colours.
            Assert.Equal(Color.FromHex("#1565C0"), Application.Current.Resources["Primary"]);
            Assert.Equal(Color.FromHex("#0D47A1"), Application.Current.Resources["PrimaryDark"]);
        }

        [Fact]
        public void GymSearchFiltersFromThreeLettersKeepsTheListBelowAndClearsWhenEmpty()
        {
            Start();
            Do("tap Elegir Gimnasio");

            var filtered = Do("type Buscar=gim");
            Assert.Contains("Gimnasio Fénix", filtered);
            Assert.Contains("Pulso Gimnasio", filtered);
            Assert.DoesNotContain("Atlas", filtered);

            // Below three letters the last filtered list stays. Once the echoed search text is
            // removed, the screens for "gim" and "gi" are equal.
            Assert.Equal(filtered.Replace("Buscar: gim", ""), Do("type Buscar=gi").Replace("Buscar: gi", ""));
            // An empty search clears the list.
            Assert.DoesNotContain("Gimnasio Fénix", Do("type Buscar="));
        }

        [Fact]
        public void ChoosingTheGymWithASavedDocumentOpensTheMainPage()
        {
            Start();
            // With a document already saved, picking the gym skips the sign-in page.
            Settings.NumeroDocumentoSettings = Martin;
            Settings.TipoDocumentoSettings = 1;
            Do("tap Elegir Gimnasio");

            Assert.Contains("== Inicio ==", Do("tap Gimnasio Fénix"));
        }

        [Fact]
        public void SigningInSavesTheDocumentAndOpensTheMainPage()
        {
            Start();
            Do("tap Elegir Gimnasio");
            Do("tap Gimnasio Fénix");
            Do("type Entry=" + Martin);

            var screen = Do("tap Ingresar");

            Assert.Contains("== Inicio ==", screen);
            Assert.Equal(Martin, Settings.NumeroDocumentoSettings);
            // Sign-in must also store a non-zero document type.
            Assert.NotEqual(0, Settings.TipoDocumentoSettings);
        }

        [Fact]
        public void SigningInWithoutAGymOrWithAnUnknownNumberAlertsAndStays()
        {
            Start();
            // Signing in before a gym is chosen alerts without looking anything up.
            Assert.Contains("Primero elegí tu gimnasio", Do("tap Ingresar"));
            Do("tap Aceptar");

            Do("tap Elegir Gimnasio");
            Do("tap Gimnasio Fénix");
            Do("type Entry=99999999");
            Assert.Contains("No encontramos ese documento en Gimnasio Fénix", Do("tap Ingresar"));
            Assert.Contains("== Ingresar ==", Do("tap Aceptar"));
            // A failed lookup must not save the document.
            Assert.Equal("", Settings.NumeroDocumentoSettings);
        }
    }
}
