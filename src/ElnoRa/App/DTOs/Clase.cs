/*
 * Describes one class session: the site, room, activity and teacher it belongs to, each kept as a
 * Guid key plus a virtual navigation property, with its date, start time, length and capacity. The
 * Repetir flag and seven weekday flags sit beside Clone.
 */
using DTOs.Xamarin;
using ElnoRa.Web.DTOs.Rutina;
using System;

namespace ElnoRa.App.DTOs
{
    public class Clase : ElnoRaEntity
    {
        public Guid SedeId { get; set; }
        public virtual Sede Sede { get; set; }
        public Guid SalaId { get; set; }
        public virtual Sala Sala { get; set; }
        public Guid ActividadId { get; set; }
        public virtual Actividad Actividad { get; set; }
        public Guid ProfesorId { get; set; }
        public virtual Profesor Profesor { get; set; }

        public DateTime Fecha { get; set; }
        /// <summary>
        /// The start time is split into separate hour and minute integers next to the Fecha date,
        /// and nothing here limits their range.
        /// </summary>
        public int Hora { get; set; }
        public int Minuto { get; set; }
        public int Duracion { get; set; }                
        public int Capacidad { get; set; }
        public int? MinutosCancelacion { get; set; }

        public EstadoCalendario EstadoCalendario { get; set; }

        #region Clase repetida
        public bool Repetir { get; set; }
        public bool Lunes { get; set; }
        public bool Martes { get; set; }
        public bool Miercoles { get; set; }
        public bool Jueves { get; set; }
        public bool Viernes { get; set; }
        public bool Sabado { get; set; }
        public bool Domingo { get; set; }

        /// <summary>
        /// MemberwiseClone copies one level deep, so the copy shares the same Sede, Sala, Actividad
        /// and Profesor objects as the original.
        /// </summary>
        public Clase Clone()
        {
            return (Clase)this.MemberwiseClone();
        }

        #endregion
    }
}
