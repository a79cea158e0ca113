/*
 * Activity type domain entity holding only a name.
 */
using ElnoRa.Web.DTOs.Rutina;

namespace ElnoRa.App.DTOs
{
    public class TipoActividad : ElnoRaEntity, IDominio
    {
        public string Nombre { get; set; }
    }
}
