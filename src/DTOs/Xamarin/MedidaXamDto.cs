/*
 * Holds one dated set of body measurements, with an optional ClienteId and FechaBaja. Fecha also
 * has a read-only text form for display.
 */
using System;
using Newtonsoft.Json;


namespace DTOs.Xamarin
{
    public class MedidaXamDto
    {
        public MedidaXamDto()
        {
        }
        public Guid Id { get; set; }
        public DateTime Fecha { get; set; }
        /// <summary>
        /// Two-digit day, two-digit month and four-digit year; each "/" becomes the current
        /// culture's date separator.
        /// </summary>
        public string FechaString { get { return this.Fecha.ToString("dd/MM/yyyy"); } }
        public Guid? ClienteId { get; set; }
        public decimal Peso { get; set; }
        public decimal Altura { get; set; }
        public decimal Cintura { get; set; }
        public decimal Cuello { get; set; }
        public decimal Cadera { get; set; }
        public DateTime? FechaBaja { get; set; }
        public string Observaciones { get; set; }

    }
}
