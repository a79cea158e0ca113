/*
 * Loads the active user's surveys from the server into a list view, lets the user rate them by
 * tapping star images, and sends every survey back before closing the modal page. The list that
 * LlenarDatos puts into listView.ItemsSource is the same object that GuardarButton_Clicked reads
 * back and uploads. Both network methods show any failure in an alert and toggle IsBusy around
 * their work.
 */
using System;
using System.Collections.Generic;
using DTOs.Xamarin;
using Newtonsoft.Json;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EncuestasPage : ContentPage
    {
        public bool MostrarMensaje { get; set; }
        /// <summary>
        /// Last star value tapped, parsed from the tapped image's ClassId; only read inside
        /// Estrella_Tapped.
        /// </summary>
        private int calificacion;
        public EncuestasPage()
        {
            InitializeComponent();

            // Caching is turned off both on the URI source and in the image control, so the
            // animation is fetched again each time the page is built.
            gif.Source = new UriImageSource
            {
                Uri = new Uri(BaseService.BASEADDRESS + "/images/gs_animation_white.gif"),
                CachingEnabled = false
            };
            gif.CacheType = FFImageLoading.Cache.CacheType.None;
            // The page is its own binding context, so XAML bindings resolve against page
            // properties such as MostrarMensaje and IsBusy.
            BindingContext = this;
            // LlenarDatos is async void, so the constructor returns before the list is filled.
            LlenarDatos();

            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        /// <summary>
        /// Relies on layout: the tapped image sits in a StackLayout whose first five children are
        /// the stars, and that stack's parent StackLayout holds the score Entry at child index 3.
        /// </summary>
        private void Estrella_Tapped(object sender, EventArgs e)
        {
            Image img = (Image)sender;

            StackLayout stack = (StackLayout)img.Parent;
            calificacion = Convert.ToInt32(img.ClassId);
            var star1 = (Image)stack.Children[0];
            var star2 = (Image)stack.Children[1];
            var star3 = (Image)stack.Children[2];
            var star4 = (Image)stack.Children[3];
            var star5 = (Image)stack.Children[4];

            Entry puntaje = (Entry)((StackLayout)stack.Parent).Children[3];
            // The score is written into the row's Entry as text before the star images are
            // updated.
            puntaje.Text = calificacion.ToString();

            // For example, ClassId "3" gives calificacion 3: stars 1 to 3 get estrellaselec.png
            // and stars 4 and 5 get estrella.png.
            switch (calificacion)
            {
                case 1:
                    star1.Source = ImageSource.FromFile("estrellaselec.png");

                    star2.Source = ImageSource.FromFile("estrella.png");

                    star3.Source = ImageSource.FromFile("estrella.png");

                    star4.Source = ImageSource.FromFile("estrella.png");

                    star5.Source = ImageSource.FromFile("estrella.png");
                    break;
                case 2:
                    star1.Source = ImageSource.FromFile("estrellaselec.png");

                    star2.Source = ImageSource.FromFile("estrellaselec.png");

                    star3.Source = ImageSource.FromFile("estrella.png");

                    star4.Source = ImageSource.FromFile("estrella.png");

                    star5.Source = ImageSource.FromFile("estrella.png");
                    break;
                case 3:
                    star1.Source = ImageSource.FromFile("estrellaselec.png");

                    star2.Source = ImageSource.FromFile("estrellaselec.png");

                    star3.Source = ImageSource.FromFile("estrellaselec.png");

                    star4.Source = ImageSource.FromFile("estrella.png");

                    star5.Source = ImageSource.FromFile("estrella.png");
                    break;
                case 4:
                    star1.Source = ImageSource.FromFile("estrellaselec.png");

                    star2.Source = ImageSource.FromFile("estrellaselec.png");

                    star3.Source = ImageSource.FromFile("estrellaselec.png");

                    star4.Source = ImageSource.FromFile("estrellaselec.png");

                    star5.Source = ImageSource.FromFile("estrella.png");
                    break;
                case 5:
                    star1.Source = ImageSource.FromFile("estrellaselec.png");

                    star2.Source = ImageSource.FromFile("estrellaselec.png");

                    star3.Source = ImageSource.FromFile("estrellaselec.png");

                    star4.Source = ImageSource.FromFile("estrellaselec.png");

                    star5.Source = ImageSource.FromFile("estrellaselec.png");
                    break;
                // A value outside 1 to 5 leaves the stars unchanged, although the Entry still
                // shows the number.
                default:
                    break;
            }
        }


        private async void LlenarDatos()
        {
            try
            {
                IsBusy = true;
                // The active user comes from the session, and its Id is sent as the query
                // parameter.
                var usuario = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;

                var result = await BaseService.GetAsync("api/v1/cliente/encuesta", "id=" + usuario.Id);

                // The response is read as a JSON array of EncuestaXamarin, and that List becomes
                // the ItemsSource later cast back when saving.
                var encuestas = JsonConvert.DeserializeObject<List<EncuestaXamarin>>(result);

                listView.ItemsSource = encuestas;

            }
            catch (Exception ex)
            {
                // Any failure, network or parsing, is shown in an alert titled with the page
                // title.
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                // IsBusy is cleared whether loading succeeded or not.
                IsBusy = false;
            }

        }

        private async void GuardarButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                IsBusy = true;
                // The cast works only while ItemsSource still holds the List set by LlenarDatos.
                var listEncuesta = (List<EncuestaXamarin>)listView.ItemsSource;
                // Surveys go one PUT at a time, in list order; if one fails the loop stops,
                // earlier PUTs stay sent and the page stays open.
                foreach (var item in listEncuesta)
                {
                    var json = JsonConvert.SerializeObject(item);
                    await BaseService.PutAsync("api/v1/encuesta?id=" + item.Id, json);
                }

                // The modal closes only after every PUT has completed.
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                IsBusy = false;
            }
        }


    }
}
