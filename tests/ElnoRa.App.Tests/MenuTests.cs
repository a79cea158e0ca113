/*
 * Exercises the side menu, the home tiles and the gates that stop a module from opening, by
 * driving the app with text commands and reading each screen. Among the seeded members, Laura
 * trips the unpaid-fee gate, Sofia the pending-survey gate, and Diego the inactive-module message.
 * Start relaunches the app for each member and clears the session first.
 */
using System;
using System.Text.Json.Nodes;
using ElnoRa.App.Helpers;
using Xunit;

namespace ElnoRa.App.Tests
{
    /// <summary>
    /// The side menu, the home tiles, losing the connection, and the gates before a module opens.
    /// </summary>
    public class MenuTests : AppTest
    {
        public MenuTests(Gym gym) : base(gym) { }

        [Fact]
        public void MenuShowsTheMemberOpensEntriesAndSignsOut()
        {
            Start(Martin);
            var menu = Do("tap menú");
            Assert.Contains("Martín Gómez", menu);
            Assert.Contains("Imagen: (foto)", menu);

            Assert.Contains("== Medidas Corporales ==", Do("tap Medidas Corporales"));
            Do("tap menú");
            Assert.Contains("No hay encuestas actualmente", Do("tap Mis Encuestas"));
            Do("tap Aceptar");
            Do("tap menú");

            Assert.Contains("== Ingresar ==", Do("tap Cerrar Sesion"));
            // Signing out must blank the saved document. Otherwise the next start would skip the
            // sign-in page.
            Assert.Equal("", Settings.NumeroDocumentoSettings);
            // Another member signing in on the same run sees their own data.
            Do("tap Elegir Gimnasio");
            Do("tap Gimnasio Fénix");
            Do("type Entry=" + Laura);
            Do("tap Ingresar");
            Assert.Contains("Laura Díaz", Do("tap carnet.png"));
        }

        [Fact]
        public void MenuEntriesWaitForTheFeeAndThePendingSurveys()
        {
            Start(Laura);
            Do("tap menú");
            Assert.Contains("Tienes que Abonar la Cuota", Do("tap Medidas Corporales"));

            Start(Sofia);
            var menu = Do("tap menú");
            Assert.Contains("(Ir a Encuestas)", Do("tap Mis Turnos"));
            // Going back from the survey prompt must return exactly the menu screen from before.
            Assert.Equal(menu, Do("back"));
            Assert.Contains("(Ir a Encuestas)", Do("tap Medidas Corporales"));
            Assert.Contains("== Mis Encuestas ==", Do("tap Ir a Encuestas"));
        }

        [Fact]
        public void HomeHasATileForEachBillableSelectableModuleThenTheEncyclopedia()
        {
            // Adding a billable, selectable module to the service's data before Start shows that
            // tiles come from the module list. That module's tile must come before the
            // encyclopedia tile, which is always last.
            gym.Datos.Modulos.Add(new JsonObject { ["Id"] = Guid.NewGuid(), ["Nombre"] = "Mis Turnos", ["Imagen"] = "turnos.png", ["EsFacturable"] = true, ["EsSeleccionable"] = true });
            var screen = Start(Martin);

            InOrder(screen, "▸ Turnos", "▸ Entrenamiento", "▸ Nutricion", "▸ Dietas", "▸ Clases Grabadas", "▸ Mis Turnos", "▸ Enciclopedia de Ejercicios");
            // No tile may show for these two names.
            Assert.DoesNotContain("Administracion", screen);
            Assert.DoesNotContain("Progreso", screen);
            Assert.Contains("== Clases Grabadas ==", Do("tap Clases Grabadas"));
            Do("back");
            Assert.Contains("== Mis Turnos ==", Do("tap Mis Turnos"));
        }

        [Fact]
        public void TilesWaitForTheFeeThePendingSurveysAndTheModule()
        {
            Start(Laura);
            Assert.Contains("Tienes que Abonar la Cuota", Do("tap Dietas"));

            Start(Sofia);
            Do("tap Dietas");
            var inicio = Do("tap Cancelar");
            Assert.Contains("== Inicio ==", inicio);
            Do("tap Dietas");
            // Going back from the survey prompt must give the same home screen that Cancelar gave.
            Assert.Equal(inicio, Do("back"));

            Start(Diego);
            Assert.Contains("No tenés este Módulo Activo", Do("tap Nutricion"));
            Do("tap Aceptar");
            Assert.Contains("== Turnos y Cronograma ==", Do("tap Turnos"));
        }

        [Fact]
        public void LosingTheNetworkShowsTheNoConnectionPageUntilItComesBack()
        {
            Start(Martin);

            // The network command toggles the phone's connectivity. Going offline replaces the
            // current page with NoConnectPage.
            Assert.Contains("== NoConnectPage ==", Do("network off"));
            // Back opens the main page anew, which is still offline.
            Assert.Contains("== NoConnectPage ==", Do("back"));
            // Only restoring the network brings the main page back.
            Assert.Contains("== Inicio ==", Do("network on"));
        }
    }
}
