namespace DTOs.Xamarin
{
    /// <summary>
    /// Implicit values start at 0, so Activo is the default.
    /// </summary>
    public enum EstadoCalendario
    {
        Activo,
        Cancelado,
        Suspendido,
        Completo
    }

    /// <summary>
    /// Reservado is 0 and therefore the default.
    /// </summary>
    public enum EstadoReserva
    {
        Reservado,
        Cancelado
    }
}
