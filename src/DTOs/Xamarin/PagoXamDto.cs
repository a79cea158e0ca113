/*
 * Records a payment date, an optional next due date and an optional AbonoId.
 */
using System;

namespace DTOs.Xamarin
{
    public class PagoXamDto
    {
        public Guid Id { get; set; }
        public DateTime FechaPago { get; set; }
        public DateTime? ProximoVencimiento { get; set; }
        public Guid? AbonoId { get; set; }
    }
}
