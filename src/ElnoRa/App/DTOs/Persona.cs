using System;
using ElnoRa.Web.DTOs.Rutina;

namespace ElnoRa.App.DTOs
{
    /// <summary>
    /// Person data shared by clients and users; a set FechaBaja marks the person withdrawn.
    /// </summary>
    public class Persona : ElnoRaEntity, IBaja
    {
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public Guid TipoDocumentoId { get; set; }
        public virtual TipoDocumento TipoDocumento { get; set; }
        public string NroDocumento { get; set; }
        public string CorreoElectronico { get; set; }
        public Guid SexoId { get; set; }
        public virtual Sexo Sexo { get; set; }
        public DateTime FechaNacimiento { get; set; }
        public string NombreCompleto { get; set; }
        /// <summary>
        /// A data URI with the base64 picture.
        /// </summary>
        public string Foto { get; set; }
        public DateTime? FechaBaja { get; set; }
    }
}
