/*
 * Room entity that belongs to one required site, with a location text and a deactivation date
 * through IBaja.
 */
using System;

using ElnoRa.Web.DTOs.Rutina;

namespace ElnoRa.App.DTOs
{
    public class Sala : ElnoRaEntity, IBaja
    {
        public string Nombre { get; set; }
        public string Ubicacion { get; set; }
        public Guid SedeId { get; set; }
        public virtual Sede Sede { get; set; }
        public DateTime? FechaBaja { get; set; }
    }
}
