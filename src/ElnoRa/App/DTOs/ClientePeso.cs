/*
 * Records one weight reading for a client on a given date, with optional remarks, linked through
 * ClienteId.
 */
using ElnoRa.Web.DTOs.Rutina;
using System;

namespace ElnoRa.App.DTOs
{
	public class ClientePeso : ElnoRaEntity
	{
		public DateTime Fecha { get; set; }
		public decimal Peso { get; set; }
		public string Aclaraciones { get; set; }
		public Guid ClienteId { get; set; }
		public virtual Cliente Cliente { get; set; }
	}
}
