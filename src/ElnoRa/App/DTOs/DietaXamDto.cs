/*
 * Diet plan for display, with date texts and visibility flags that depend on whether it belongs to
 * a client and whether FechaHasta has passed.
 */
using System;
using Xamarin.Forms;

namespace ElnoRa.App.DTOs
{
    public class DietaXamDto
    {
        public DietaXamDto()
        {
        }

        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public DateTime FechaDesde { get; set; }
        public DateTime FechaHasta { get; set; }
        public Guid? ClienteId { get; set; }
        public DateTime? FechaBaja { get; set; }
        public string Observaciones { get; set; }
        public string Detalle { get; set; }
        /// <summary>
        /// Builds a new web view source on each read by wrapping Detalle in a bare html and body; a
        /// null Detalle yields an empty body.
        /// </summary>
        public HtmlWebViewSource CuerpoHtml
        {
            get {
                return new HtmlWebViewSource()
                {
                    Html = "<html><body>" + Detalle + "</body></html>"
                };
            }
        }
        public string TextoAVencer
        {
            get
            {
                // A null ClienteId becomes Guid.Empty, so it counts as no client and only the
                // start date is shown.
                if(!ClienteId.GetValueOrDefault().Equals(Guid.Empty))
                return "Vence el "+ FechaHasta.ToString("dd/MM/yyyy");
                return FechaDesde.ToString("dd/MM/yyyy");
            }
        }
        public string TextoVencido
        {
            get
            {
                if (!ClienteId.GetValueOrDefault().Equals(Guid.Empty))
                    return "Vencio el " + FechaHasta.ToString("dd/MM/yyyy");
                return FechaDesde.ToString("dd/MM/yyyy");
            }
        }
        public bool MostrarAVencer
        {
            get
            {
                // Its condition is the exact negation of MostrarVencido's; because time of day is
                // compared, a FechaHasta of the 10th at midnight already shows as expired during
                // the 10th.
                return ClienteId.GetValueOrDefault().Equals(Guid.Empty) || DateTime.Now <= FechaHasta;
            }
        }
        public bool MostrarVencido
        {
            get
            {
                return !ClienteId.GetValueOrDefault().Equals(Guid.Empty) && DateTime.Now > FechaHasta;
            }
        }
    }
}
