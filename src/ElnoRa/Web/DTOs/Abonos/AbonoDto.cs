/*
 * Full Abono data shape with price, month count, notice days, an optional FechaBaja and its linked
 * AbonoActividadDto entries.
 */
using System;
using System.Collections.Generic;

namespace ElnoRa.Web.DTOs.Abonos
{
    public class AbonoDto
    {
        public System.Guid Id { get; set; }
        public string Nombre { get; set; }
        public int Meses { get; set; }
        public int DiasAvisoVencimiento { get; set; }
        public decimal Precio { get; set; }
        public DateTime? FechaBaja { get; set; }
        /// <summary>
        /// Null until assigned; there is no initializer.
        /// </summary>
        public virtual ICollection<AbonoActividadDto> Actividades { get; set; }
    }
}
