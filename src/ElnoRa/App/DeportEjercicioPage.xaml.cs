/*
 * Shows one exercise. The parameterless constructor builds the UI, loads an uncached animated GIF
 * from the service base address and wires the close and navigate buttons. The data constructor
 * chains to it, stores the exercise and fills the series list and web view. The web view shows
 * either an embedded YouTube iframe or the link as a stretched background image. The navigate
 * button opens a modal video page for the exercise, and close pops the modal.
 */
namespace ElnoRa.App
{
	using global::Xamarin.Forms;
	using global::Xamarin.Forms.Xaml;
    using global::DTOs.Xamarin;
    using Services;
	using System.Linq;
	public partial class DeportEjercicioPage : ContentPage
	{
        readonly EjercicioData data;
        public DeportEjercicioPage ()
        {
            InitializeComponent();

            // CachingEnabled is false, so the GIF is fetched again each time the page is built.
            gifLoader.Source = new UriImageSource()
            {
                Uri = new System.Uri($"{BaseService.BASEADDRESS}/images/gs_animation_white.gif"),
                CachingEnabled = false
            };           

            btnCerrar.Clicked += BtnCerrar_Clicked;
            btnCerrar.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);
            btnNavegar.Clicked += this.BtnNavegar_Clicked;

            // Binding the page to itself lets XAML bindings read the page's own members.
            this.BindingContext = this;
        }

        /// <summary>
        /// The call to this() runs first, so InitializeComponent has created listView and webView
        /// before LlenarInfo uses them.
        /// </summary>
        public DeportEjercicioPage(EjercicioData datos) : this()
        {
            data = datos;
            LlenarInfo();
        }

        private void LlenarInfo() {

           // Sorts by Series ascending; ToList fixes the sorted order into a new list before it is
           // handed to the view.
           listView.ItemsSource = data.SeriesList.OrderBy(v => v.Series).ToList();

            if (data.LinkString.Contains("youtube")) {

                var html = new HtmlWebViewSource();
                html.Html = @"
                        <html>
                        <head>
                        <style>
                        .youtube-player{
                          position: absolute;
                          top: 0;
                          left: 0;
                          width: 100%;
                          height: 100%;
                        }
                        </style>
                        </head>
                        <body>
                        <iframe class='youtube-player' src='" + data.LinkString + @"' frameborder='0'></iframe></body></html>";

                webView.Source = html;

            } else {
                var html = new HtmlWebViewSource();
                // This verbatim string is not interpolated, so "{link}" stays literal text until
                // the Replace below fills it in.
                html.Html = @"<html>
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
                                        max-width: 360px; 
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

                html.Html = html.Html.Replace("{link}", data.LinkString);
                webView.Source = html;
            }



        }

        private async void BtnCerrar_Clicked(object sender, System.EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        private async void BtnNavegar_Clicked(object sender, System.EventArgs e)
        {
            string ejercicioId = data.EjercicioId.ToString();
            // The id is passed as text, and the video page opens as a modal page.
            await Navigation.PushModalAsync(new VideoPage(ejercicioId));
        }
	}
}
