/*
 * Holds identity data inherited by ClienteXamDto: names, document type and number, email, sex id
 * and birth date. None of these are checked when set.
 */
using System;

namespace DTOs.Xamarin
{
    public class PersonaXamDto
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public Guid TipoDocumentoId { get; set; }
        public string NroDocumento { get; set; }
        public string CorreoElectronico { get; set; }
        public Guid SexoId { get; set; }
        public DateTime FechaNacimiento { get; set; }
    }
}
