/*
 * Stores one free-text note, kept per client in Cliente.Notas.
 */
using ElnoRa.Web.DTOs.Rutina;

namespace ElnoRa.App.DTOs
{
	public class ClienteNota : ElnoRaEntity
	{
		public string Texto { get; set; }
		
	}
}
