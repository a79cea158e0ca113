/*
 * Two property-only classes: AbonoXamDto nests lists of ActividadXamDto and SedeXamDto, and
 * ActividadXamDto nests a list of ProfesorXamDto, so one object can carry the whole tree.
 */
using System;
using System.Collections.Generic;

namespace DTOs.Xamarin
{
    public class AbonoXamDto
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public int Meses { get; set; }
        public int DiasAvisoVencimiento { get; set; }
        public decimal Precio { get; set; }
        public DateTime? FechaBaja { get; set; }
        public bool EsPack { get; set; }

        /// <summary>
        /// Neither class creates its lists, so Actividades, Sedes and Profesores stay null until
        /// assigned.
        /// </summary>
        public IList<ActividadXamDto> Actividades { get; set; }
        public IList<SedeXamDto> Sedes { get; set; }
    }

    public class ActividadXamDto
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public string Horario { get; set; }
        public string Estado { get; set; }
        public int Tipo { get; set; }
        public DateTime? FechaBaja { get; set; }
        public IList<ProfesorXamDto> Profesores { get; set; }

    }
}
