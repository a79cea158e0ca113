/*
 * Holds one site's contact details, a free-text hours string for each weekday, a franchise flag
 * and three optional decimals.
 */
using System;

namespace DTOs.Xamarin
{
    public class SedeXamDto
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
        public string Email { get; set; }
        public string Localidad { get; set; }
        public string HorarioLunes { get; set; }
        public string HorarioMartes { get; set; }
        public string HorarioMiercoles { get; set; }
        public string HorarioJueves { get; set; }
        public string HorarioViernes { get; set; }
        public string HorarioSabado { get; set; }
        public string HorarioDomingo { get; set; }
        public bool EsFranquicia { get; set; }
        /// <summary>
        /// DatoFormula1 to DatoFormula3 are nullable, so an unset value stays distinct from zero.
        /// </summary>
        public decimal? DatoFormula1 { get; set; }
        public decimal? DatoFormula2 { get; set; }
        public decimal? DatoFormula3 { get; set; }
    }
}
