/*
 * Join entity that pairs one plan with one activity and keeps a type code and a class count for
 * that pair.
 */
using System;

using ElnoRa.Web.DTOs.Rutina;

namespace ElnoRa.App.DTOs
{
    public class AbonoActividad: ElnoRaEntity
    {
        public Guid AbonoId { get; set; }
        public virtual Abono Abono { get; set; }
        public Guid ActividadId { get; set; }
        public virtual Actividad Actividad { get; set; }
        public int Tipo { get; set; }
        public int CantidadClases { get; set; }

    }
}
