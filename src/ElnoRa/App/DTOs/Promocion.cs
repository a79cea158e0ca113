/*
 * Ties a client to an Abono with an integer discount over the Desde to Hasta range; both keys are
 * required Guids.
 */
using ElnoRa.Web.DTOs.Rutina;
using System;

namespace ElnoRa.App.DTOs
{
    public class Promocion : ElnoRaEntity
    {
        public int DescuentoAplicado { get; set; }
        public DateTime Desde { get; set; }
        public DateTime Hasta { get; set; }

        public Guid AbonoId { get; set; }
        public virtual Abono Abono { get; set; }
        public Guid ClienteId { get; set; }
        public virtual Cliente Cliente { get; set; }
    }
}
