/*
 * User account built on Persona, with credentials, a creation date, a required profile and an
 * optional site, and deactivation through IBaja.
 */
using System;
using ElnoRa.Web.DTOs.Rutina;

namespace ElnoRa.App.DTOs
{
    public class Usuario : Persona, IBaja
    {

        public string UserName { get; set; }
        public string Password { get; set; }
        public DateTime FechaAlta { get; set; }
        public Guid PerfilId { get; set; }
        public Guid? SedeId { get; set; }

        public virtual Perfil Perfil { get; set; }

        public virtual Sede Sede { get; set; }
    }
}
