/*
 * Subscription plan entity with a price, a length in months and links to activities, sites,
 * clients and payments, plus a deactivation date through IBaja.
 */
using System;
using System.Collections.Generic;

using ElnoRa.Web.DTOs.Rutina;

namespace ElnoRa.App.DTOs
{
    public class Abono: ElnoRaEntity, IBaja
    {
        /// <summary>
        /// Starts every navigation collection as an empty HashSet, so code adding to a new plan
        /// needs no null check; setting warning days to 0 only restates the int default.
        /// </summary>
        public Abono()
        {
            Actividades = new HashSet<AbonoActividad>();
            Clientes = new HashSet<Cliente>();
            Sedes = new HashSet<Sede>();
            Pagos = new HashSet<Pago>();
            DiasAvisoVencimiento = 0;
        }
        public string Nombre { get; set; }
        public int Meses { get; set; }
        public int DiasAvisoVencimiento { get; set; }
        public decimal Precio { get; set; }
        public virtual ICollection<AbonoActividad> Actividades { get; set; }
        public virtual ICollection<Sede> Sedes { get; set; }
        public virtual ICollection<Cliente> Clientes { get; set; }
        public virtual ICollection<Pago> Pagos { get; set; }
        public bool? EsPack { get; set; }
        public int? CantidadClasesPack { get; set; }
        public DateTime? FechaBaja { get; set; }
    }
}
