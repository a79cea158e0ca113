/*
 * Walks through the member's social screens: rating a teacher in a pending survey, reading news,
 * messaging a teacher, browsing branches and editing the profile. After each action the test reads
 * gym.Datos, the service's in-memory data, to prove that the app's request reached the service and
 * changed what it holds, not just what the screen shows.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ElnoRa.App.Tests
{
    /// <summary>
    /// Surveys, news, teachers and messages, branches, and my profile.
    /// </summary>
    public class SocialTests : AppTest
    {
        public SocialTests(Gym gym) : base(gym) { }

        [Fact]
        public void RatingATeacherSendsTheSurveyAndItIsNoLongerPending()
        {
            Start(Sofia);
            Do("tap Turnos");
            var encuesta = Do("tap Ir a Encuestas");
            Assert.Contains("- [1] Ana López", encuesta);
            // Star images are listed as "[n] Imagen: estrella.png" rows. Groups[1] of the fourth
            // match holds that n, which becomes the tap target.
            var cuartaEstrella = Regex.Matches(encuesta, @"\[(\d+)\] Imagen: estrella.png")[3].Groups[1].Value;

            var estrellas = Do("tap " + cuartaEstrella);
            // Tapping the fourth star selects it and every star before it, so four selected images
            // show.
            Assert.Equal(4, Regex.Matches(estrellas, "Imagen: estrellaselec.png").Count);
            Do("type Entry=Muy buena clase");
            // Guardar sends the survey and closes to the main page.
            Assert.Contains("== Inicio ==", Do("tap Guardar"));

            // The stored survey must now be answered, with a score of 4 from the fourth star and
            // the typed comment.
            var guardada = gym.Datos.Encuestas.Single(e => e.Id == new Guid("e4c00000-0000-0000-0000-000000000001"));
            Assert.True(guardada.Respondida);
            Assert.Equal(4, guardada.Puntaje);
            Assert.Equal("Muy buena clase", guardada.Comentarios);
            // With no survey pending, the Turnos gate now lets the schedule open.
            Assert.Contains("== Turnos y Cronograma ==", Do("tap Turnos"));
        }

        [Fact]
        public void NewsListsThePublishedItemsAndOpensOne()
        {
            Start(Martin);
            var noticias = Do("tap chat.png");
            InOrder(noticias, "Nuevo horario de verano · Abrimos más temprano.", "Yoga al aire libre · Los sábados en la plaza.");
            // Items outside the published set must not be listed.
            Assert.DoesNotContain("Torneo", noticias);
            Assert.DoesNotContain("retirada", noticias);

            Assert.Contains("Web: Desde el lunes abrimos de 7 a 23.", Do("tap Nuevo horario de verano"));
        }

        [Fact]
        public void TeachersOpenTheirConversationAndASentMessageIsStored()
        {
            Start(Martin);
            Do("tap menú");
            InOrder(Do("tap Profesores"), "Ana López · Profesor de Spinning...", "Bruno Martínez · Profesor de Funcional...",
                "Carla Pérez · Profesor de Natación", "Daniel Ortiz · Profesor sin Actividad Asignada");

            var chat = Do("tap Ana López");
            InOrder(chat, "nuevo.png", "Hola Ana, ¿mañana hay spinning?", "Sí, a las 8.", "Traé toalla y agua.");
            Do("type Entry=Llevo todo, gracias");
            Assert.Contains("Llevo todo, gracias", Do("tap Enviar"));

            // The stored message must run from this member's id to the teacher's id, which proves
            // the post carried both ends.
            Assert.Contains(gym.Datos.Mensajes, m => m.Texto == "Llevo todo, gracias" && m.OrigenId == new Guid(MartinId)
                && m.DestinoId == new Guid("bf000000-0000-0000-0000-000000000001"));
        }

        [Fact]
        public void BranchesShowTheirAccessAndDetailAndTheirPhoneDials()
        {
            Start(Martin);
            Do("tap menú");
            var sedes = Do("tap Sucursales");
            Assert.Contains("Sede Centro · Tienes Acceso (verde)", sedes);
            Assert.Contains("Sede Norte · Tienes Acceso (verde)", sedes);
            Assert.Contains("Sede Sur · Sin Acceso (rojo)", sedes);

            // A branch without access still opens its detail. The access notice comes first, then
            // the phone, hours, address and mail.
            InOrder(Do("tap Sede Sur"), "No tienes acceso a esta sede", "011-4301-0900", "Lunes", "8:00-21:00", "Av. Almirante Brown 900", "sur@fenix.example");
            // Llamar passes the branch phone to the phone's dialer, which the screen reports as a
            // call line.
            Assert.Contains("» Llamando a 011-4301-0900", Do("tap Llamar"));
        }

        [Fact]
        public void ProfileSavesThePhonesAndClosesToTheMainPage()
        {
            Start(Martin);
            Do("tap menú");
            InOrder(Do("tap Mi Perfil"), "Entry: Martín", "Entry: Gómez", "Entry: martin.gomez@correo.example",
                "Picker Seleccione Tipo de Documento: DNI", "Entry: " + Martin, "Fecha: 10/05/1990", "Entry: 4555-1234", "Entry: 11-5555-1234");
            Do("type Teléfono=4999-0000");
            Do("type Celular=11-4999-0000");

            Assert.Contains("» Toast: Los datos se guardaron correctamente", Do("tap Guardar"));
            // Cliente returns the record the service now holds for the member.
            var cliente = gym.Datos.Cliente(new Guid(MartinId));
            Assert.Equal("4999-0000", cliente.Telefono);
            Assert.Equal("11-4999-0000", cliente.Celular);
            Assert.Contains("== Inicio ==", Do("tap Cerrar"));

            // A restart with no document keeps the earlier settings, so the member is still signed
            // in. The new phone numbers must survive a fresh launch.
            Start();
            Do("tap menú");
            InOrder(Do("tap Mi Perfil"), "Entry: 4999-0000", "Entry: 11-4999-0000");
        }
    }
}
