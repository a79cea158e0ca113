/*
 * Lookup value for sex: an id and its display name.
 */
using System;

namespace ElnoRa.App.DTOs
{
    public class SexoDto
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
    }
}
