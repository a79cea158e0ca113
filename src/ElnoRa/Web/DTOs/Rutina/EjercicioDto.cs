/*
 * Exercise data shape with display order, a time-based flag, a link and a nested GrupoMuscular
 * entity rather than a DTO.
 */
using System;

namespace ElnoRa.Web.DTOs.Rutina
{
    public class EjercicioDto
    {
        public System.Guid Id { get; set; }
        public string Nombre { get; set; }
        public string Link { get; set; }
        public bool EsPorTiempo { get; set; }
        public int NroOrden { get; set; }
        public virtual GrupoMuscular GrupoMuscular { get; set; }
    }
}
