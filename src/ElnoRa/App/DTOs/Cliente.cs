/*
 * Holds a client's contact, health and account fields on top of Persona, plus one navigation
 * collection per kind of related record, such as Abonos, Reservas, Pagos, Rutinas and Dietas.
 * Alongside the stored fields sit display values (TurnosDisponibles, its two legends, per-activity
 * counts, vencimiento HTML, Estado, LeyendaAptoFisico), and nothing in this class computes them.
 * Modulos pairs with Modulo.Clientes on the other side, making that link many-to-many.
 */
using ElnoRa.App.Services;
using ElnoRa.Web.DTOs.Rutina;
using System;
using System.Collections.Generic;

namespace ElnoRa.App.DTOs
{
    public class Cliente : Persona, IBaja
    {
        /// <summary>
        /// Never read or written by any member of this class.
        /// </summary>
        private IDictionary<Guid, int> turnos = new Dictionary<Guid, int>();

        /// <summary>
        /// Sets every collection except Rutinas to an empty HashSet, so those start empty rather
        /// than null. Rutinas stays null until something assigns it.
        /// </summary>
        public Cliente()
        {
            Modulos = new HashSet<Modulo>();
            Promocion = new HashSet<Promocion>();
            Reservas = new HashSet<Reserva>();
            Peso = new HashSet<ClientePeso>();
            Presentismo = new HashSet<Presentismo>();
            Pagos = new HashSet<Pago>();
            Abonos = new HashSet<Abono>();
            TurnosAdicionales = new HashSet<TurnosAdicionales>();
            Notas = new HashSet<ClienteNota>();
            Dietas = new HashSet<Dieta>();
        }

        public string Telefono { get; set; }
        public string Celular { get; set; }
        public string CelularImei { get; set; }
        public bool AptoFisico { get; set; }
        public string Enfermedades { get; set; }
        public string ObraSocial { get; set; }
        public DateTime FechaAlta { get; set; }
        public DateTime? FechaProxAptoFisico { get; set; }
        /// <summary>
        /// Nullable, so an unset value is distinct from false; callers must handle all three
        /// states.
        /// </summary>
        public bool? Habilitado { get; set; }
        public decimal? LimiteCredito { get; set; }

        public string Domicilio { get; set; }
        public string Barrio { get; set; }

        public Guid? SedeId { get; set; }
        public virtual Sede Sede { get; set; }
        public virtual ICollection<Abono> Abonos { get; set; }
        public virtual ICollection<Modulo> Modulos { get; set; }
        public virtual ICollection<Promocion> Promocion { get; set; }
        public virtual ICollection<Reserva> Reservas { get; set; }
        public virtual ICollection<ClientePeso> Peso { get; set; }
        public virtual ICollection<Presentismo> Presentismo { get; set; }
        public virtual ICollection<Pago> Pagos { get; set; }
        public virtual ICollection<Rutina> Rutinas { get; set; }
        public virtual ICollection<ClienteNota> Notas { get; set; }
        public virtual ICollection<Dieta> Dietas { get; set; }
        public virtual ICollection<TurnosAdicionales> TurnosAdicionales { get; set; }

        public int TurnosDisponibles { get; set; }

        public string TurnosDisponiblesLeyenda { get; set; }

        public string TurnosDisponiblesLeyendaHtml { get; set; }

        /// <summary>
        /// Not initialized by the constructor, so it is null until assigned.
        /// </summary>
        public IDictionary<Guid, int> TurnosDisponiblesActividad { get; set; }

        public string AbonosVencimientoHtml { get; set; }
        public string Estado { get; set; }

        public string LeyendaAptoFisico { get; set; }

        public bool PagoAutomatico { get; set; }

        public string Referencia { get; set; }

    }
}
