/*
 * Shows one exercise fetched from the backend. The id constructor starts an async load that
 * requests the exercise, deserializes it into Ejercicio, and fills the title, an embedded web view
 * and five text sections. A link containing "youtube" goes into a full-size iframe. Any other link
 * is drawn as a stretched background image. IsBusy is set for the whole load and cleared at the
 * end, and failures appear as an alert. On iOS a close button pops the modal page.
 */
using ElnoRa.App.DTOs;
using ElnoRa.App.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoPage : ContentPage
    {
        public VideoPage()
        {
            InitializeComponent();
            // The loader animation is fetched from the same base address as the API, with caching
            // disabled so the image is requested again each time.
            gifLoader.Source = new UriImageSource() { Uri = new Uri(BaseService.BASEADDRESS + "/images/gs_animation_white.gif"), CachingEnabled = false };
            btnCerrar.Clicked += BtnCerrar_Clicked;
            // The close button is visible only when running on iOS and hidden on every other
            // platform.
            btnCerrar.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);
            // Using the page as its own binding context lets XAML bindings resolve against page
            // properties such as IsBusy.
            BindingContext = this;
        }
        public VideoPage(string id) : this()
        {
            // LlenarDatos is async void, so the constructor returns before the data arrives, and
            // its errors are handled inside it rather than by the caller.
            LlenarDatos(id);
        }

        private async void LlenarDatos(string id)
        {
            try
            {
                IsBusy = true;
                // The id is appended to the query as given, so an id of "7" becomes "id=7".
                var result = await BaseService.GetAsync("api/v1/ejercicio", "id=" + id, false, "");
                var ejercicio = JsonConvert.DeserializeObject<Ejercicio>(result);
                Title = "Ejercicio " + ejercicio.Nombre;
                // Contains is case-sensitive, so only a lowercase "youtube" selects the iframe
                // branch. A null Link throws here, and that exception ends up in the alert below.
                if (!ejercicio.Link.Contains("youtube"))
                {

                    HtmlWebViewSource video = new HtmlWebViewSource();
                    video.Html = @"<html>
                                <head>
                                    <style>
                                    html, body {
                                        margin: 0;
                                        padding: 0;
                                        height: 100%;
                                    }
                                    #background {
                                        background: #000000 url('{link}') no-repeat center center;
                                        background-size: 100% 100%;
                                        width: 100%;
                                        height: 100%;
                                        max-width: 350px; 
                                        max-height: 310px;
                                    }
                                    </style>
                                    <meta name='viewport' content='width=device-width, initial-scale=1.0, maximum-scale=1.0, user-scalable=no'/>
                                </head>
                                <body>
                                    <div id='background'>
                                    </div>
                                </body>
                                </html>";
                    // The link replaces the single {link} placeholder exactly as received, inside
                    // the CSS url('...').
                    video.Html = video.Html.Replace("{link}", ejercicio.Link);
                    webView.Source = video;
                }
                else
                {
                    HtmlWebViewSource video = new HtmlWebViewSource();
                    // In this interpolated verbatim string the doubled braces produce literal CSS
                    // braces, while {ejercicio.Link} is inserted into the iframe src.
                    video.Html = $@"
                        <html>
                        <head>
                        <style>
                        .youtube-player{{
                          position: absolute;
                          top: 0;
                          left: 0;
                          width: 100%;
                          height: 100%;
                        }}
                        </style>
                        </head>
                        <body>
                        <iframe class='youtube-player' src='{ejercicio.Link}' frameborder='0'></iframe></body></html>";
                    webView.Source = video;
                }
                // Each section's text label and its title label are shown only when the text is
                // not null, empty or whitespace, so missing sections disappear entirely.
                MusculosPrincipalesLabel.Text = ejercicio.MusculosPrincipales;
                MusculosPrincipalesLabel.IsVisible = !String.IsNullOrWhiteSpace(ejercicio.MusculosPrincipales);
                MusculosPrincipalesTitleLabel.IsVisible = !String.IsNullOrWhiteSpace(ejercicio.MusculosPrincipales);

                MusculosSecundariosLabel.Text = ejercicio.MusculosSecundarios;
                MusculosSecundariosLabel.IsVisible = !String.IsNullOrWhiteSpace(ejercicio.MusculosSecundarios);
                MusculosSecundariosTitleLabel.IsVisible = !String.IsNullOrWhiteSpace(ejercicio.MusculosSecundarios);

                MusculosAntagonistasLabel.Text = ejercicio.MusculosAntagonistas;
                MusculosAntagonistasLabel.IsVisible = !String.IsNullOrWhiteSpace(ejercicio.MusculosAntagonistas);
                MusculosAntagonistasTitleLabel.IsVisible = !String.IsNullOrWhiteSpace(ejercicio.MusculosAntagonistas);

                EjecucionLabel.Text = ejercicio.Ejecucion;
                EjecucionLabel.IsVisible = !String.IsNullOrWhiteSpace(ejercicio.Ejecucion);
                EjecucionTitleLabel.IsVisible = !String.IsNullOrWhiteSpace(ejercicio.Ejecucion);

                ErroresFrecuentesLabel.Text = ejercicio.ErroresFrecuentes;
                ErroresFrecuentesLabel.IsVisible = !String.IsNullOrWhiteSpace(ejercicio.ErroresFrecuentes);
                ErroresFrecuentesTitleLabel.IsVisible = !String.IsNullOrWhiteSpace(ejercicio.ErroresFrecuentes);
            }
            catch (Exception ex)
            {
                // The alert uses the current Title, which stays unset if the failure happens
                // before the exercise has loaded.
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                // Running in finally clears the busy state after both a successful load and a
                // failure.
                IsBusy = false;
            }
        }

        private async void BtnCerrar_Clicked(object sender, EventArgs e)
        {
            // This assumes the page was pushed modally, since it closes itself with a modal pop.
            await Navigation.PopModalAsync();
        }
    }
}
