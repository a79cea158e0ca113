/*
 * Turns base64 text into an image source; decoding happens once, so bad input throws at the call,
 * and each load gets a fresh stream over the bytes.
 */
using System;
using Xamarin.Forms;

namespace ElnoRa.App.Helpers
{
    public class ImageHelper
    {

        public static ImageSource ImageFromBase64(string base64picture)
        {
            byte[] imageBytes = System.Convert.FromBase64String(base64picture);
            return ImageSource.FromStream(() => { return new System.IO.MemoryStream(imageBytes); });
        }


    }
}
