/*
 * Places one Ejercicio inside a Rutina, with its sets held in Series, which the constructor starts
 * empty, and seven weekday flags.
 */
using ElnoRa.Web.DTOs.Rutina;
using System;
using System.Collections.Generic;

namespace ElnoRa.App.DTOs
{
    public class RutinaEjercicio : ElnoRaEntity
    {
        public RutinaEjercicio()
        {
            Series = new HashSet<RutinaEjercicioSerie>();
        }

		public Guid EjercicioId { get; set; }
		public virtual Ejercicio Ejercicio { get; set; }

		public Guid? RutinaId { get; set; }
		public virtual Rutina Rutina { get; set; }

		public virtual ICollection<RutinaEjercicioSerie> Series { get; set; }

		#region Rutina repetida
		public bool Lunes { get; set; }
		public bool Martes { get; set; }
		public bool Miercoles { get; set; }
		public bool Jueves { get; set; }
		public bool Viernes { get; set; }
		public bool Sabado { get; set; }
		public bool Domingo { get; set; }
		#endregion

		/// <summary>
		/// Both are nullable, so an entry can lack a super-set number or a position, and code that
		/// reads them must allow for null.
		/// </summary>
		public int? SuperSerie { get; set; }
		public int? Orden { get; set; }
    }
}
