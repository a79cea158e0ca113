/*
 * Holds one exercise's data for binding in the app's pages: its link, name, series, repetitions,
 * time, order, per-series list and super-series group number. Read-only flags turn SuperSerie and
 * TiempoEval into paired booleans. ImagenLink swaps a YouTube link for its thumbnail image and
 * returns any other link unchanged.
 */
using System;
using System.Collections.Generic;

namespace ElnoRa.App
{
    public class EjercicioData
    {
        public Xamarin.Forms.ImageSource Link { get; set; }

        public string LinkString { get; set; }

        public Xamarin.Forms.ImageSource ImagenLink {
            get {
                // The check runs on the text of Link.ToString(), is case-sensitive, and needs Link
                // to be set first.
                if (Link.ToString().Contains("youtube"))
                    return Xamarin.Forms.ImageSource.FromUri(new Uri(GetThumbnailsUrl(Link.ToString())));
                else return Link;
            }
        }

        public string Nombre { get; set; }

        public Guid EjercicioId { get; set; }

        public string Series { get; set; }

        public string Repeticiones { get; set; }

        public string Tiempo { get; set; }

        public int TiempoEval { get; set; }

        public int Orden { get; set; }

        public IList<global::DTOs.Xamarin.RutinaEjercicioSerieXamDto> SeriesList { get; set; }

        public int SuperSerie { get; set; }

        public bool EsSuperSerie { get => SuperSerie > 0; }
		
		public bool NoEsSuperSerie { get => SuperSerie == 0; }

        public bool EsPorTiempo { get => TiempoEval > 0; }
		
		public bool NoEsPorTiempo { get => !EsPorTiempo; }

        /// <summary>
        /// Pulls the video code out of the link text and builds the thumbnail address from it; an
        /// empty input returns an empty string.
        /// </summary>
        private string GetThumbnailsUrl(string url)
        {
            string videoCode = "";
            if (url != "")
            {
                if (url.ToLower().Contains("embed/") == false)
                {
                    videoCode = url;
                    if (url.Contains("?"))
                    {
                        videoCode = videoCode.Substring(videoCode.LastIndexOf("v=") + 2);
                        if (videoCode.Contains("&")) videoCode = videoCode.Substring(0, videoCode.LastIndexOf("&"));
                    }
                    else
                    {
                        // For ".../v/abc" this gives "abc"; with no "v/" present, LastIndexOf
                        // returns -1, so only the first character is dropped.
                        videoCode = videoCode.Substring(videoCode.LastIndexOf("v/") + 2);
                    }
                    videoCode = "http://img.youtube.com/vi/" + videoCode + "/0.jpg";
                }
                else
                {
                    // For ".../embed/abc" the last piece after splitting is "abc".
                    string[] codigos = url.Split(new string[] { "embed/" }, StringSplitOptions.None);
                    string codigo = codigos[codigos.Length - 1];
                    videoCode = "http://img.youtube.com/vi/" + codigo + "/0.jpg";
                }
            }
            return videoCode;
        }
    }
}
