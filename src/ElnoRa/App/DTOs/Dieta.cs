/*
 * Describes a plan with a required start date, an optional end date and an optional client link,
 * plus detail and remarks text. It carries IBaja's FechaBaja.
 */
using System;
using ElnoRa.Web.DTOs.Rutina;

namespace ElnoRa.App.DTOs
{
    public class Dieta : ElnoRaEntity , IBaja
    {
        public Dieta()
        {
        }

        public string Nombre { get; set; }
        public DateTime FechaDesde { get; set; }
        public DateTime? FechaHasta { get; set; }

        public Guid? ClienteId { get; set; }
        public virtual Cliente Cliente { get; set; }

        public string Detalle { get; set; }
        public string Observaciones { get; set; }

        public DateTime? FechaBaja { get; set; }
    }
}
