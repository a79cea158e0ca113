/*
 * Checks, against the live service started by the Gym fixture, which text the exception from
 * BaseService.PostAsync carries when a post fails: the response body when there is one, or a fixed
 * message.
 */
using System;
using ElnoRa.App.Services;
using Xunit;

namespace ElnoRa.App.Tests
{
    public class BaseServiceTests : IClassFixture<Gym>
    {
        readonly Gym gym;

        public BaseServiceTests(Gym gym)
        {
            this.gym = gym;
        }

        [Fact]
        public void AFailedPostReportsTheBodyOrElseTheFixedMessage()
        {
            BaseService.BASEADDRESS = gym.Address;

            // BASEADDRESS was pointed at the fixture just above, so this post reaches the service,
            // which refuses an unknown class with a body.
            var refused = Assert.ThrowsAny<Exception>(() => BaseService.PostAsync("api/v1/reserva", "{\"ClaseId\":\"" + Guid.NewGuid() + "\"}").GetAwaiter().GetResult());
            Assert.Equal("{\"Message\":\"La clase no existe\"}", refused.Message);

            // An unknown path must give the fixed message rather than a body.
            var empty = Assert.ThrowsAny<Exception>(() => BaseService.PostAsync("api/v1/desconocido", "{}").GetAwaiter().GetResult());
            Assert.Equal("No puedes reservar turnos despues de tu fecha de vencimiento", empty.Message);
        }
    }
}
