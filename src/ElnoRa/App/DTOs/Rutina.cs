/*
 * Defines a routine with a required date range, optional client and remarks. Its exercises live in
 * Ejercicios, which the constructor starts empty, and it carries IBaja's FechaBaja.
 */
using ElnoRa.Web.DTOs.Rutina;
using System;
using System.Collections.Generic;

namespace ElnoRa.App.DTOs
{
    public class Rutina : ElnoRaEntity, IBaja
    {
        public Rutina()
        {
            Ejercicios = new HashSet<RutinaEjercicio>();
        }

        public string Nombre { get; set; }
        public DateTime FechaDesde { get; set; }
        /// <summary>
        /// Unlike Dieta.FechaHasta, this end date is not nullable, so every routine must have one.
        /// </summary>
        public DateTime FechaHasta { get; set; }

        public virtual ICollection<RutinaEjercicio> Ejercicios { get; set; }
        public Guid? ClienteId { get; set; }
        public virtual Cliente Cliente { get; set; }

        public string Observaciones { get; set; }

        public DateTime? FechaBaja { get; set; }
    }
}
