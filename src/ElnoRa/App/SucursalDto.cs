using DTOs.Xamarin;

namespace ElnoRa.App
{
    /// <summary>
    /// Branch as the branch list returns it; the two flags tell whether the member may use it.
    /// </summary>
    public class SucursalDto : SedeXamDto
    {
        public bool TieneAcceso { get; set; }
        public bool NoTieneAcceso { get; set; }
    }
}
