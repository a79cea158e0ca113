/*
 * Drives the app through the carnet, the payment history and the bookings list for seeded members,
 * checking only the rendered screen text. Expected dates come from Day, so each expiry stays
 * relative to the day the test runs. InOrder checks the sequence of texts on a screen, and From
 * keeps the screen from a dialog heading on, so a check looks at the dialog and not at the page
 * behind it.
 */
using System;
using System.Linq;
using ElnoRa.App.DTOs;
using Xunit;

namespace ElnoRa.App.Tests
{
    /// <summary>
    /// The carnet, the payment history and my bookings.
    /// </summary>
    public class CarnetTests : AppTest
    {
        public CarnetTests(Gym gym) : base(gym) { }

        [Fact]
        public void CarnetShowsTheMemberAndEachPlanWithItsExpiry()
        {
            Start(Martin);
            var screen = Do("tap carnet.png");

            Assert.Contains("Martín Gómez", screen);
            Assert.Contains("DNI " + Martin, screen);
            Assert.Contains("Habilitado (verde)", screen);
            Assert.Contains("Pase Libre (+) · Vence el " + Day(20) + " (verde)", screen);
            Assert.Contains("Natación (+) · Vence el " + Day(25) + " (verde)", screen);
            // Cutting at the carnet dialog heading keeps the activity names from being matched in
            // the plan rows of the page behind it.
            var actividades = From(Do("tap Pase Libre"), "*** CARNET");
            InOrder(actividades, "Actividades", "Musculación", "Spinning", "Funcional");
            Do("tap Aceptar");
            Assert.Contains("== Pagos ==", Do("tap Ver historial de pagos"));
            Do("back");
            Assert.Contains("== Mis Turnos ==", Do("tap Mis Reservas"));
        }

        [Fact]
        public void AnExpiredMemberAndPlanShowInRed()
        {
            Start(Laura);
            var screen = Do("tap carnet.png");

            Assert.Contains("Inhabilitado (rojo)", screen);
            Assert.Contains("Pase Libre (+) · Vence el " + Day(-30) + " (rojo)", screen);
        }

        [Fact]
        public void APlanWhoseLatestPaymentHasNoDueDateShowsTheLastDueDate()
        {
            // This adds a payment dated today with no due date for the plan these ids name, so it
            // becomes that plan's latest payment. The carnet must then still show the earlier due
            // date, 28 days out, and not an empty one.
            gym.Datos.Pagos.Add(new Pago { Id = Guid.NewGuid(), ClienteId = new Guid("c1000000-0000-0000-0000-000000000004"),
                AbonoId = new Guid("ab000000-0000-0000-0000-000000000004"), FechaPago = DateTime.Today });
            Start(Diego);

            Assert.Contains("Spinning Mensual (+) · Vence el " + Day(28) + " (verde)", Do("tap carnet.png"));
        }

        [Fact]
        public void PaymentHistoryIsNewestFirstAndEachOneShowsItsDetail()
        {
            Start(Martin);
            Do("tap carnet.png");
            var screen = Do("tap Ver historial de pagos");
            // Timestamps are written with DateTime.ToString() in the current culture, as the
            // screen shows them. Newest first means -5, then -10, then -40 days.
            InOrder(screen, DateTime.Today.AddDays(-5).ToString(), DateTime.Today.AddDays(-10).ToString(), DateTime.Today.AddDays(-40).ToString());

            var detalle = From(Do("tap " + DateTime.Today.AddDays(-5)), "*** Detalle de Pago");

            InOrder(detalle, "Abono: Natación", "Pago: " + Day(-5), "Vencimiento: " + Day(25));
        }

        [Fact]
        public void MyBookingsListThoseWithABookingDateNewestFirst()
        {
            Start(Martin);
            Do("tap menú");
            var screen = Do("tap Mis Turnos");

            // Only lines beginning with "- " are list rows. Three rows means bookings without a
            // booking date are left out.
            var rows = screen.Split('\n').Where(l => l.StartsWith("- ")).ToList();
            Assert.Equal(3, rows.Count);
            Assert.Contains(DateTime.Today.AddDays(-1).AddHours(10.5) + " · Spinning", rows[0]);
            Assert.Contains(DateTime.Today.AddDays(-2).AddHours(9.25) + " · Funcional", rows[1]);
            Assert.Contains(DateTime.Today.AddDays(-5).AddHours(18) + " · Spinning", rows[2]);
        }
    }
}
