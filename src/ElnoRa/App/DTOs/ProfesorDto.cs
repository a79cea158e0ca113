/*
 * Flat teacher record for transfer that repeats the Usuario and Profesor fields, using nested DTOs
 * for document type, sex and site instead of entities.
 */
using System;

namespace ElnoRa.App.DTOs
{
    public class ProfesorDto
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public Guid TipoDocumentoId { get; set; }
        public virtual TipoDocumentoDto TipoDocumento { get; set; }
        public string NroDocumento { get; set; }
        public string CorreoElectronico { get; set; }
        public Guid SexoId { get; set; }
        public virtual SexoDto Sexo { get; set; }
        public DateTime FechaNacimiento { get; set; }
        public DateTime? FechaBaja { get; set; }
        /// <summary>
        /// Sent as its own field; nothing here builds it from Nombre and Apellido, so it can
        /// disagree with them.
        /// </summary>
        public string NombreCompleto { get; set; }
        public string Matricula { get; set; }
        public bool EsMusculacion { get; set; }
        public bool EvaluacionMensual { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public DateTime FechaAlta { get; set; }
        public Guid PerfilId { get; set; }
        /// <summary>
        /// Nullable, so a teacher may be tied to no site.
        /// </summary>
        public Guid? SedeId { get; set; }
        public virtual SedeDto Sede { get; set; }
        

    }
}
