/*
 * Flat Abono summary for listings, with the same scalar fields as AbonoDto but no FechaBaja or
 * Actividades.
 */
namespace ElnoRa.Web.DTOs.Abonos
{
    public class AbonoIndexDto
    {
        public System.Guid Id { get; set; }
        public string Nombre { get; set; }
        public int Meses { get; set; }
        public int DiasAvisoVencimiento { get; set; }
        public decimal Precio { get; set; }
    }
}
