/*
 * Declares two named lookup types, and only TipoDocumento implements IDominio.
 */
using ElnoRa.Web.DTOs.Rutina;

namespace ElnoRa.App.DTOs
{
    public class TipoDocumento : ElnoRaEntity, IDominio
    {
        public string Nombre { get; set; }
    }

    public class Sexo : ElnoRaEntity
    {
        public string Nombre { get; set; }
    }
}
