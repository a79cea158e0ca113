/*
 * Lookup value for document type: an id and a display name.
 */
using System;

namespace ElnoRa.App.DTOs
{
    public class TipoDocumentoDto
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
    }
}
