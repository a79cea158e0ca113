/*
 * Describes one gym from the directory; its icon URL comes from the lower-cased name, so Nombre
 * "Centro" gives images/centro_icon.png.
 */
using System;
using Xamarin.Forms;

namespace ElnoRa.App
{
    public class GymViewModel
    {
        public string Nombre { get; set; }
        public string ServicioRest { get; set; }
        public string Icon { get; set; }
        public ImageSource IconSource { get { return ImageSource.FromUri(new Uri(Services.BaseService.DIRECTORYADDRESS + "images/" + Nombre.ToLower() + "_icon.png")); } }
    }
}
