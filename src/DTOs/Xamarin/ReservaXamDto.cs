/*
 * Links a ClienteId to a ClaseId with an EstadoReserva; FechaReserva is optional and Actividad is
 * plain text.
 */
using System;

namespace DTOs.Xamarin
{
    public class ReservaXamDto
    {
        public Guid Id { get; set; }
        public Guid ClienteId { get; set; }
        public Guid ClaseId { get; set; }
        public EstadoReserva EstadoReserva { get; set; }

        public DateTime? FechaReserva { get; set; }
        public string Actividad { get; set; }
    }
}
