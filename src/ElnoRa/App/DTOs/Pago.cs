/*
 * Records a client payment: date, amount, optional discount, amount paid and credit balance, next
 * due date, and optional links to an Abono, the client's site, the paying site and a TipoPago.
 * TipoPago, a named lookup type, is declared alongside it.
 */
using ElnoRa.Web.DTOs.Rutina;
using System;

namespace ElnoRa.App.DTOs
{
    public class Pago : ElnoRaEntity
    {
        public DateTime FechaPago { get; set; }
        public Guid ClienteId { get; set; }
        public Guid? AbonoId { get; set; }
        /// <summary>
        /// Two keys point to Sede, one per navigation (SedeCliente and SedePago), so each
        /// navigation needs its own key.
        /// </summary>
        public Guid? SedeClienteId { get; set; }
        public Guid? SedePagoId { get; set; }
        public Guid? TipoPagoId { get; set; }
        public virtual Cliente Cliente { get; set; }
        public virtual Abono Abono { get; set; }
        public virtual Sede SedeCliente { get; set; }
        public virtual Sede SedePago { get; set; }
        public virtual TipoPago TipoPago { get; set; }

        public decimal Importe { get; set; }
        public DateTime? ProximoVencimiento { get; set; }
        public decimal? Descuento { get; set; }
        public decimal? ImportePago { get; set; }
        public decimal? SaldoAFavor { get; set; }

        public string Referencia { get; set; }
        public string Usuario { get; set; }

        /// <summary>
        /// Kept as a string rather than a DateTime, so callers must format and parse it themselves.
        /// </summary>
        public string FechaVencimientoOriginal { get; set; }
    }

    public class TipoPago : ElnoRaEntity, IDominio
    {
        public string Nombre { get; set; }

    }
}
