/*
 * Models access profiles: a Perfil groups Usuarios and links many-to-many with Accion, each Accion
 * naming a tab, page, question and permission string. Both types start their collections empty and
 * carry their own EsAdministrador flag.
 */
using ElnoRa.App.DTOs;
using ElnoRa.Web.DTOs.Rutina;
using System.Collections.Generic;

namespace ElnoRa.App.DTOs
{
	public class Perfil : ElnoRaEntity
	{
		public Perfil()
		{
			Usuarios = new HashSet<Usuario>();
			Acciones = new HashSet<Accion>();
		}
		public string Nombre { get; set; }
		public bool EsAdministrador { get; set; }
		public virtual ICollection<Usuario> Usuarios { get; set; }
		public virtual ICollection<Accion> Acciones { get; set; }
	}

	public class Accion : ElnoRaEntity
	{
		public Accion()
		{
			Perfiles = new HashSet<Perfil>();
		}
		public string Solapa { get; set; }
		public string Pagina { get; set; }		
		public string Pregunta { get; set; }
		public string Permiso { get; set; }
		public bool EsAdministrador { get; set; }
		public virtual ICollection<Perfil> Perfiles { get; set; }

	}
}
