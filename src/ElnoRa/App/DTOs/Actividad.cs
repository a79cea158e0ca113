/*
 * Activity entity with an optional type, the teachers who give it and a deactivation date.
 */
using System;
using System.Collections.Generic;

using ElnoRa.Web.DTOs.Rutina;

namespace ElnoRa.App.DTOs
{
    public class Actividad : ElnoRaEntity, IBaja
    {

        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public Guid? TipoActividadId { get; set; }
        public virtual TipoActividad TipoActividad { get; set; }
        /// <summary>
        /// New activities start as removable unless this is set to false.
        /// </summary>
        public bool EsEliminable { get; set; } = true;
        public virtual IList<Profesor> Profesores { get; set; }
        public DateTime? FechaBaja { get; set; }


    }
}
