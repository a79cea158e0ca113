/*
 * Holds a name paired with a whole number of days.
 */
namespace DTOs.Xamarin
{
    public class AlertaXamarin
    {
        public string Nombre { get; set; }
        public int Dias { get; set; }
    }
}
