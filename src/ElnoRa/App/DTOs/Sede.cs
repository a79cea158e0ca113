using System;
using ElnoRa.Web.DTOs.Rutina;

namespace ElnoRa.App.DTOs
{
    /// <summary>
    /// Gym branch; a set FechaBaja marks it closed.
    /// </summary>
    public class Sede : ElnoRaEntity, IBaja
    {
        public string Nombre { get; set; }
        public DateTime? FechaBaja { get; set; }
    }
}
