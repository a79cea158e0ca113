/*
 * Records a Cantidad of additional turns for a client, optionally tied to an Abono and an
 * Actividad, dated by both Fecha and FechaPago.
 */
using System;
using ElnoRa.Web.DTOs.Rutina;

namespace ElnoRa.App.DTOs
{
    public class TurnosAdicionales : ElnoRaEntity
    {
        public Guid? ClienteId { get; set; }
        public virtual Cliente Cliente { get; set; }

        public Guid? AbonoId { get; set; }
        public virtual Abono Abono { get; set; }
        public Guid? ActividadId { get; set; }
        public virtual Actividad Actividad { get; set; }

        public DateTime Fecha { get; set; }
        public DateTime FechaPago{ get; set; }

        public int Cantidad { get; set; }
    }
}
