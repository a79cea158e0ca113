/*
 * Covers the class schedule, booking and cancelling, and the checks made before each of them.
 * Tests move through the schedule with the date command. Bookings then reads the client record
 * straight from the service over HTTP, which proves that a booking or cancellation reached the
 * service and that a refusal left it unchanged. The Gym fixture's data is shared by every test in
 * this class, so the expected count of four bookings relies on each test undoing any booking it
 * makes.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using Xunit;

namespace ElnoRa.App.Tests
{
    /// <summary>
    /// The class schedule, booking and cancelling, and the checks they rest on.
    /// </summary>
    public class ScheduleTests : AppTest
    {
        public ScheduleTests(Gym gym) : base(gym) { }

        /// <summary>
        /// The member's schedule, days from today.
        /// </summary>
        string Schedule(string documento, int days)
        {
            // Start with a document signs the member in from the saved settings, so Turnos opens
            // the schedule directly.
            Start(documento);
            Do("tap Turnos");
            return Do("date Fecha=" + Day(days));
        }

        int Bookings(string clienteId)
        {
            // Reads the client from the service's own endpoint, without going through the app, and
            // counts its Reservas array.
            using (var cliente = JsonDocument.Parse(gym.Get("api/v1/cliente/xamarin?id=" + clienteId)))
            {
                return cliente.RootElement.GetProperty("Reservas").GetArrayLength();
            }
        }

        [Fact]
        public void ScheduleShowsTheDaysClassesWithTheirStatesAndOpensOne()
        {
            Start(Martin);
            var hoy = Do("tap Turnos");
            Assert.Contains("Fecha: " + Day(0), hoy);
            Assert.Contains("08:00hs a 22:00hs · Musculación", hoy);
            // The exact text is checked, including the newlines and the leading space, as the
            // availability dialog renders it.
            Assert.Contains("Turnos Disponibles:\n Spinning 5\nFuncional 7\nNatación 4", Do("tap Ver Turnos Disponibles"));
            Do("tap Aceptar");

            var manana = Do("date Fecha=" + Day(1));
            InOrder(manana,
                "07:00 hs a 08:00hs · Natación · Sede: Sede Norte - Sala: Pileta · Con disponibilidad (verde)",
                "08:00 hs a 08:45hs · Spinning · Sede: Sede Centro - Sala: Sala 1 · Clase Reservada (rojo)",
                "18:00 hs a 19:00hs · Yoga · Sede: Sede Centro - Sala: Sala 2 · Con disponibilidad (verde)",
                "19:00 hs a 20:00hs · Funcional · Sede: Sede Norte - Sala: Sala Norte · Sin disponibilidad (rojo)");
            Assert.Contains("Yoga · Sede: Sede Centro - Sala: Sala 2 · Clase Finalizada (rojo)", Do("date Fecha=" + Day(-1)));

            Do("date Fecha=" + Day(1));
            // Tapping a room name opens the class in it. Pileta picks tomorrow's swimming class.
            var clase = Do("tap Pileta");
            InOrder(clase, "Natación", "Sede Norte, Pileta", "07:00 hs a 08:00hs", "1\nLugares Disponibles", "0\nReservas Realizadas", "(RESERVAR)");
        }

        [Fact]
        public void AClassAtABranchOrOfAnActivityOutsideThePlansIsRefused()
        {
            Schedule(Martin, 1);

            // Sala Sur belongs to a branch outside the member's plans. Yoga is at a branch the
            // member can use but is outside the membership, so each gate is hit separately.
            Assert.Contains("No tienes acceso a esta sede", Do("tap Sala Sur"));
            Do("tap Ok");
            Assert.Contains("Esta actividad no está incluida en tu membresia", Do("tap Yoga"));
        }

        [Fact]
        public void BookingAndCancellingChangeTheScheduleAndTheService()
        {
            Schedule(Martin, 1);
            Do("tap Pileta");

            Assert.Contains("Natación · Sede: Sede Norte - Sala: Pileta · Clase Reservada", Do("tap RESERVAR"));
            // Four seeded bookings plus the new one.
            Assert.Equal(5, Bookings(MartinId));

            Assert.Contains("(ANULAR)", Do("tap Pileta"));
            Assert.Contains("Natación · Sede: Sede Norte - Sala: Pileta · Con disponibilidad", Do("tap ANULAR"));
            Assert.Equal(4, Bookings(MartinId));
        }

        [Fact]
        public void WithNoTurnsLeftNothingIsPosted()
        {
            Schedule(Diego, 1);
            Do("tap Sala 1");

            Assert.Contains("No tienes más Clases Disponibles para realizar Reservas", Do("tap RESERVAR"));
            // Still one booking, so the app refused before posting anything.
            Assert.Equal(1, Bookings("c1000000-0000-0000-0000-000000000004"));
        }

        [Fact]
        public void AServiceRefusalShowsItsMessage()
        {
            Schedule(Martin, 2);
            Do("tap Pileta");
            // Someone else takes the last place while the member looks at the class.
            using (var clases = JsonDocument.Parse(gym.Get("api/v1/clase?fecha=" + DateTime.Today.AddDays(2).ToString("yyyyMMdd"))))
            {
                // Picks the swimming class of the day after tomorrow by its activity name. Single
                // fails unless exactly one class matches.
                var natacion = clases.RootElement.EnumerateArray().Single(c => c.GetProperty("Actividad").GetProperty("Nombre").GetString() == "Natación");
                var body = "{\"ClaseId\":\"" + natacion.GetProperty("Id").GetString() + "\",\"ClienteId\":\"c1000000-0000-0000-0000-000000000002\"}";
                // Posting straight to the service for another client fills the place after the app
                // has loaded the class. EnsureSuccessStatusCode makes a failed setup fail the test
                // at once.
                gym.Http.PostAsync("api/v1/reserva", new StringContent(body, Encoding.UTF8, "application/json")).GetAwaiter().GetResult().EnsureSuccessStatusCode();
            }

            Assert.Contains("La clase está completa", Do("tap RESERVAR"));
        }

        [Fact]
        public void ABookingInsideItsCancellationTimeStays()
        {
            Schedule(Martin, 1);
            Do("tap Sala 2");

            // The class in Sala 2 tomorrow is expected to offer ANULAR while lying inside its
            // cancellation time. The refusal must leave the count at four.
            Assert.Contains("No puedes cancelar está clase ya que estás dentro del tiempo límite", Do("tap ANULAR"));
            Assert.Equal(4, Bookings(MartinId));
        }
    }
}
