/*
 * Booking states of a ReservaXamDto; an unset value defaults to Confirmada.
 */
namespace DTOs.Xamarin
{
    public enum EstadoReserva
    {
        Confirmada, EnListaDeEspera, CanceladaPorElCliente, CanceladaPorElGimnasio, NoAsistio, Asistio, NoAsistioSinAvisar
    }
}
