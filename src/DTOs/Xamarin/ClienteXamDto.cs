/*
 * Holds a client's profile as one object: identity fields come from PersonaXamDto, and this class
 * adds contact, health, site and date fields, nested lists of related DTOs and several prebuilt
 * text values.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DTOs.Xamarin
{
    public class ClienteXamDto : PersonaXamDto
    {
        /// <summary>
        /// Modulos, Reservas and Rutinas start as empty lists so they can be added to at once;
        /// Abonos and Pagos are left null until assigned.
        /// </summary>
        public ClienteXamDto()
        {
            this.Modulos = new List<ModuloXamDto>();
            this.Reservas = new List<ReservaXamDto>();
            this.Rutinas = new List<RutinaXamDto>();
        }

        public string NombreCompleto { get; set; }
        public string Telefono { get; set; }
        public string Celular { get; set; }
        public string CelularImei { get; set; }
        public bool AptoFisico { get; set; }
        public string Enfermedades { get; set; }
        public string ObraSocial { get; set; }
        public Guid? SedeId { get; set; }
        public DateTime FechaAlta { get; set; }
        public DateTime? FechaBaja { get; set; }
        public string Foto { get; set; }
        public virtual SedeXamDto Sede { get; set; }
        public virtual IList<ModuloXamDto> Modulos { get; set; }
        public virtual IList<ReservaXamDto> Reservas { get; set; }
        public virtual IList<RutinaXamDto> Rutinas { get; set; }
        public virtual IList<AbonoXamDto> Abonos { get; set; }
        public virtual IList<PagoXamDto> Pagos { get; set; }
        public string Contrato { get; set; }

        /// <summary>
        /// TurnosDisponibles and the text fields below are plain values; nothing in this class
        /// computes them or keeps them in step with the lists.
        /// </summary>
        public int TurnosDisponibles { get; set; }
        public string TurnosDisponiblesLeyenda { get; set; }
        public string TurnosDisponiblesLeyendaHtml { get; set; }
        public string AbonosVencimientoHtml { get; set; }
        public string Estado { get; set; }
    }
}
