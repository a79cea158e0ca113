/*
 * Describes one scheduled class: the ids of its site, room, activity and teacher, optional full
 * activity and teacher objects, and its start time, length, capacity, calendar state and occupied
 * count.
 */
using System;

namespace DTOs.Xamarin
{
    public class ClaseXamDto
    {
        public Guid Id { get; set; }
        public Guid SedeId { get; set; }
        public Guid SalaId { get; set; }
        public Guid ActividadId { get; set; }
        public ActividadXamDto Actividad { get; set; }
        public Guid ProfesorId { get; set; }
        public ProfesorXamDto Profesor { get; set; }
        public DateTime Fecha { get; set; }
        public int Duracion { get; set; }
        public int Capacidad { get; set; }
        public EstadoCalendario EstadoCalendario { get; set; }
        /// <summary>
        /// Unlike the other numbers here, MinutosCancelacion is nullable and may be left unset.
        /// </summary>
        public int? MinutosCancelacion { get; set; }

        public int CantidadOcupada { get; set; }
    }
}
