/*
 * Shows one diet: its name goes in the title label and its CuerpoHtml string becomes the web
 * view's source, with a back button that pops the page shown only on iOS.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DietaPage : ContentPage
    {
        public DietaPage(DTOs.DietaXamDto dieta)
        {
            InitializeComponent();
            VolverButton.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);
            VolverButton.Clicked += async (sender, e) => await Navigation.PopAsync();
            lblTitulo.Text = dieta.Nombre;
            webView.Source = dieta.CuerpoHtml;
        }
    }
}
