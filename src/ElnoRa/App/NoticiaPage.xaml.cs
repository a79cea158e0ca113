/*
 * Shows one news item: its HTML body goes into the web view, and an iOS-only button closes the
 * page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    public partial class NoticiaPage : ContentPage
    {
        public NoticiaPage(NoticiaDto noticia)
        {
            InitializeComponent();

            VolverButton.IsVisible = Device.RuntimePlatform.Equals(Device.iOS); //Pone sólo visible para el iOS
            VolverButton.Clicked += async (sender, e) =>
            {
                // Closing with PopModalAsync expects this page to have been pushed modally.
                await Navigation.PopModalAsync();
            };

            webView.Source = noticia.CuerpoHtml;

        }
    }
}
