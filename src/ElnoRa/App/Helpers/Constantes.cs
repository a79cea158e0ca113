/*
 * Holds one shared string key, so callers don't repeat the literal.
 */
namespace ElnoRa.App.Helpers
{
    public static class Constantes
    {
        public static readonly string UsuarioActivoKey = "UsuarioActivo";
    }
}
