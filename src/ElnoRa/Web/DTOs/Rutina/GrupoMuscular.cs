namespace ElnoRa.Web.DTOs.Rutina
{
    /// <summary>
    /// Muscle group; Id and Nota come from ElnoRaEntity.
    /// </summary>
    public class GrupoMuscular : ElnoRaEntity, IDominio
    {
        public string Nombre { get; set; }
    }
}
