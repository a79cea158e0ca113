/*
 * Holds the values for one set block of a routine exercise. Series, Repeticiones and Tiempo are
 * integers, while seconds, intensity, weight, grip, both Descanso fields, comment and distance are
 * free text that nothing here checks.
 */
using ElnoRa.Web.DTOs.Rutina;
using System;

namespace ElnoRa.App.DTOs
{
	public class RutinaEjercicioSerie : ElnoRaEntity
	{
		public Guid? RutinaEjercicioId { get; set; }
		public virtual RutinaEjercicio RutinaEjercicio { get; set; }

		public int Series { get; set; }
		public int Repeticiones { get; set; }
		public int Tiempo { get; set; }
		public string Segundos  { get; set; }
		public string Intensidad { get; set; }		
		public string Peso { get; set; }
		public string Agarre { get; set; }
		public string DescansoM{ get; set; }
		public string DescansoS { get; set; }
		public string Comentario { get; set; }
		public string Distancia { get; set; }
	}
}
