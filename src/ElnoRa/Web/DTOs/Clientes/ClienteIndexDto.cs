/*
 * Flat client row for listings, with the abono and the state given as display strings.
 */
namespace ElnoRa.Web.DTOs.Clientes
{
    public class ClienteIndexDto
    {
        public System.Guid Id { get; set; }
        public string NombreCompleto { get; set; }
        public string Documento { get; set; }
        public string Abono { get; set; }
        public string Estado { get; set; }
        /// <summary>
        /// Zero when not set.
        /// </summary>
        public int TurnosDisponibles { get; set; } = 0;
    }
}
