/*
 * Holds one message dated Fecha from one Usuario to another, each side kept as a Guid key and
 * navigation property, with a Leido flag.
 */
using ElnoRa.App.DTOs;
using ElnoRa.Web.DTOs.Rutina;
using System;

namespace ElnoRa.App.DTOs
{
    public class Mensaje : ElnoRaEntity
    {
        public DateTime Fecha { get; set; }
        public string Texto { get; set; }

        public bool Leido { get; set; }

        public Guid OrigenId { get; set; }
        public virtual Usuario Origen { get; set; }

        public Guid DestinoId { get; set; }
        public virtual Usuario Destino { get; set; }
    }
}
