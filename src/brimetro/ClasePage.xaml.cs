/*
 * Shows a single web page: the constructor builds the layout and points webView at the given url.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using DTOs.Xamarin;

namespace brimetro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClasePage : ContentPage
    {
        public ClasePage(string url)
        {
            InitializeComponent();
            // InitializeComponent must run first because it creates webView. new Uri throws on a
            // null, relative or malformed url, so construction fails in those cases.
            this.webView.Source = new Uri(url);
        }
    }
}
