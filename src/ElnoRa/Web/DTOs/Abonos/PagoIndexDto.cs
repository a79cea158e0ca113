/*
 * Flat payment row for listings, with the client's name and the abono already reduced to display
 * strings.
 */
namespace ElnoRa.Web.DTOs.Abonos
{
    public class PagoIndexDto
    {
        public System.Guid Id { get; set; }
        public System.DateTime FechaPago { get; set; }
        /// <summary>
        /// Nullable, unlike FechaPago, so it can be absent.
        /// </summary>
        public System.DateTime? ProximoVencimiento { get; set; }
        public virtual string NombreCompleto { get; set; }
        public virtual string Abono { get; set; }
        public decimal Importe { get; set; }
    }
}
