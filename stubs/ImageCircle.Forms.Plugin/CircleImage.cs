// Stand-in for the Xam.Plugins.Forms.ImageCircle package, which NuGet does not serve here: an
// Image with the border the pages set. There is no renderer, so nothing is drawn.
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image
    {
        public int BorderThickness { get; set; }

        public Color BorderColor { get; set; }
    }
}
