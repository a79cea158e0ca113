/*
 * Records one attendance entry for a client at FechaAsistencia, with optional site and room, and
 * the document type and number stored on the record.
 */
using ElnoRa.Web.DTOs.Rutina;
using System;

namespace ElnoRa.App.DTOs
{
	public class Presentismo: ElnoRaEntity
	{
		public Guid ClienteId { get; set; }
		public virtual Cliente Cliente { get; set; }

		public Guid? SedeId { get; set; }
		public virtual Sede Sede { get; set; }

		public Guid? SalaId { get; set; }
		public virtual Sala Sala { get; set; }

		public Guid TipoDocumentoId { get; set; }
		public virtual TipoDocumento TipoDocumento { get; set; }

		public string NroDocumento { get; set; }

		public DateTime FechaAsistencia { get; set; }
	}
}
