/*
 * Data shapes linking an Abono to an Actividad, carrying both Ids and a nested ActividadDto with
 * its name and optional date.
 */
namespace ElnoRa.Web.DTOs.Abonos
{
    public class AbonoActividadDto
    {
        public System.Guid Id { get; set; }
        public System.Guid AbonoId { get; set; }
        public System.Guid ActividadId { get; set; }
        /// <summary>
        /// The same activity as ActividadId; whoever fills this must set both.
        /// </summary>
        public ActividadDto Actividad { get; set; }
        public int Tipo { get; set; }
        public int CantidadClases { get; set; }
    }

    public class ActividadDto
    {
        public System.Guid Id { get; set; }
        public string Nombre { get; set; }
        public System.DateTime? FechaBaja { get; set; }
    }
}
