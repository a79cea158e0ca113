/*
 * Defines a module with name, image, price, type and app, web, billing and selection flags. It
 * links many-to-many with clients through Clientes, which the constructor starts empty.
 */
using ElnoRa.Web.DTOs.Rutina;
using System.Collections.Generic;

namespace ElnoRa.App.DTOs
{
	public class Modulo : ElnoRaEntity
    {
		public Modulo()
		{
			Clientes = new HashSet<Cliente>();
		}

		public string Nombre { get; set; }
		public string Imagen { get; set; }
		public decimal Precio { get; set; }
		public ModuloEnum ModuloEnum { get; set; }
		public bool HabilitadoApp { get; set; }
		public bool HabilitadoWeb { get; set; }
		public bool EsFacturable { get; set; }
		public bool EsSeleccionable { get; set; }

		public virtual ICollection<Cliente> Clientes { get; set; }

	}

	/// <summary>
	/// Members take the default values 0, 1 and 2 in declaration order, so reordering them changes
	/// their numbers.
	/// </summary>
	public enum ModuloEnum
    {
        Administracion,
		Turnos,
		Entrenamiento,		
    }

}
