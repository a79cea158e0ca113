/*
 * Holds one news item read from JSON and adds two display forms of it: the image text as an image
 * source, and the body as web view content. When no image text is present, a local file name is
 * used instead.
 */
using System;
using Xamarin.Forms;

namespace ElnoRa.App
{
    public class NoticiaDto
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Titulo
        /// </summary>
        public string Titulo { get; set; }

        /// <summary>
        /// Cuerpo
        /// </summary>
        public string Cuerpo { get; set; }

        /// <summary>
        /// Resumen
        /// </summary>
        public string Resumen { get; set; }

        /// <summary>
        /// Imagen
        /// </summary>
        public string Imagen { get; set; }

        /// <summary>
        /// FechaPublicacion
        /// </summary>
        public DateTime? FechaPublicacion { get; set; }
        /// <summary>
        /// FechaBaja
        /// </summary>
        public DateTime? FechaBaja { get; set; }

        /// <summary>
        /// Imagen as an image source
        /// </summary>
        public ImageSource ImageSrc
        {
            get
            {
                // Null, empty or whitespace-only image text falls back to a local file, using the
                // implicit string-to-ImageSource conversion.
                if (string.IsNullOrWhiteSpace(Imagen))
                {
                    return "__turnos.png";
                }
                // Strips a PNG, JPEG or icon data-URI prefix so only the base64 payload is
                // decoded, e.g. "data:image/png;base64,AAA" becomes "AAA"; other prefixes are left
                // in place.
                return Helpers.ImageHelper.ImageFromBase64(Imagen.Replace("data:image/png;base64,", "").Replace("data:image/jpeg;base64,", "").Replace("data:image/x-icon;base64,", ""));
            }
        }

        public HtmlWebViewSource CuerpoHtml
        {
            get
            {
                // A new source is built on each read, and the body is passed as it stands.
                return new HtmlWebViewSource { Html = Cuerpo };
            }
        }
    }
}
