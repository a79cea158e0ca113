/*
 * Describes one scheduled class as exchanged with the service, with ids for site, room, activity
 * and teacher, each beside its nested DTO, plus date, time, length, capacity and current
 * occupancy.
 */
using System;
using DTOs.Xamarin;
using ElnoRa.Web.DTOs.Abonos;
using global::Xamarin.Forms;

namespace ElnoRa.App.DTOs
{
    public class ClaseDto
    {
        public Guid Id { get; set; }
        public Guid SedeId { get; set; }
        public SedeDto Sede { get; set; }
        public Guid SalaId { get; set; }
        public SalaDto Sala { get; set; }
        public Guid ActividadId { get; set; }
        public ActividadDto Actividad { get; set; }
        public Guid ProfesorId { get; set; }
        public ProfesorDto Profesor { get; set; }
        public DateTime Fecha { get; set; }
        public DateTime Horario { get; set; }
        public int Duracion { get; set; }
        public int Capacidad { get; set; }
        /// <summary>
        /// Nullable, so readers must handle a class that carries no cancellation minutes.
        /// </summary>
        public int? MinutosCancelacion { get; set; }
        public EstadoCalendario EstadoCalendario { get; set; }
        public int CantidadOcupada { get; set; }
    }


}
