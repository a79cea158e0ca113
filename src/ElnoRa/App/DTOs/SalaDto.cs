/*
 * Transfer form of a room, with the same fields as the Sala entity but SedeDto for its site.
 */
using System;

namespace ElnoRa.App.DTOs
{
    public class SalaDto 
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public string Ubicacion { get; set; }
        public Guid SedeId { get; set; }
        public virtual SedeDto Sede { get; set; }
        public DateTime? FechaBaja { get; set; }
    }
}
