/*
 * Books a client into one Clase, recording the state as an EstadoReserva and an optional booking
 * date.
 */
using DTOs.Xamarin;
using ElnoRa.Web.DTOs.Rutina;
using System;

namespace ElnoRa.App.DTOs
{
    public class Reserva : ElnoRaEntity
    {
        public Guid ClienteId { get; set; }
        public virtual Cliente Cliente { get; set; }
        public Guid ClaseId { get; set; }
        public virtual Clase Clase { get; set; }
        public EstadoReserva EstadoReserva { get; set; }
        public DateTime? FechaReserva { get; set; }
    }
}
