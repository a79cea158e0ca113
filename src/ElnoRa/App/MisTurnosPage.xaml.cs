/*
 * Shows the signed-in client's reservations on a Xamarin.Forms page. Either constructor sets up a
 * loading animation and an iOS back button, binds the page to itself and starts LlenarDatos.
 * LlenarDatos reads the user from the session and fetches that client from the API. It then builds
 * a header from the module whose name contains "Turnos" and fills the list with dated
 * reservations, newest first. IsBusy stays true while loading, and any failure is shown in an
 * alert.
 */
using ElnoRa.App.DTOs;
using ElnoRa.App.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MisTurnosPage : ContentPage
    {
        private IList<ActividadData> lista = new List<ActividadData>();

        private DateTime fechaRef = DateTime.Now;

        private string turnosDisponiblesLeyenda = string.Empty;

        public MisTurnosPage()
        {
            this.InitializeComponent();
            // Caching is turned off both on the image source and in the FFImageLoading cache type,
            // so the animation is fetched from the server each time.
            this.gif.Source = new UriImageSource { Uri = new Uri($"{Services.BaseService.BASEADDRESS}/images/gs_animation_white.gif"), CachingEnabled = false };
            this.gif.CacheType = FFImageLoading.Cache.CacheType.None;
            // Binding the page to itself lets the XAML bindings resolve against this page's own
            // properties.
            this.BindingContext = this;
            // The button appears only on iOS, and clicking it pops the top modal page.
            this.VolverButton.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);
            this.VolverButton.Clicked += async (sender, e) => {
                await this.Navigation.PopModalAsync();
            };
            // The call is not awaited, so the constructor returns before the data arrives; errors
            // are handled inside LlenarDatos.
            LlenarDatos(true);
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        /// <summary>
        /// A plain new MisTurnosPage() uses the parameterless constructor, so this one runs only
        /// when the flag is passed. It shows the back button only when modal is also true.
        /// </summary>
        public MisTurnosPage(bool modal = false)
        {
            this.InitializeComponent();
            this.gif.Source = new UriImageSource { Uri = new Uri($"{Services.BaseService.BASEADDRESS}/images/gs_animation_white.gif"), CachingEnabled = false };
            this.gif.CacheType = FFImageLoading.Cache.CacheType.None;
            this.VolverButton.IsVisible = Device.RuntimePlatform.Equals(Device.iOS) && modal;
            this.VolverButton.Clicked += async (sender, e) => {
                await this.Navigation.PopModalAsync();
            };
            this.BindingContext = this;
            LlenarDatos(true);
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        private async Task LlenarDatos(bool soloMisTurnos = false)
        {
            try
            {
                this.IsBusy = true;

                // Clearing first stops repeated loads from stacking extra headers.
                this.lista.Clear();
                this.containerImage.Children.Clear();

                // If the session holds no user of this type, usuario is null and the next line
                // throws. The catch below then shows that error.
                var usuario = Helpers.Session.Get(Constantes.UsuarioActivoKey) as global::DTOs.Xamarin.ClienteXamDto;
                var result = await Services.BaseService.GetAsync("api/v1/cliente/xamarin", $"id={usuario.Id}");
                var cliente = JsonConvert.DeserializeObject<global::DTOs.Xamarin.ClienteXamDto>(result);
                // Single throws when no module name, or more than one, contains "Turnos". That
                // error is also shown in the alert.
                var moduloTurnos = cliente.Modulos.Single(v => v.Nombre.Contains("Turnos"));

                StackLayout stackLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 300,
                    ClassId = moduloTurnos.Nombre,
                    Padding = 0,
                    Spacing = 0
                };
                // The image stretches across the whole layout, with proportional bounds 0.5, 0.5,
                // 1, 1. The title is centred at its natural size on top of it.
                AbsoluteLayout child = new AbsoluteLayout
                {
                    Children = {
                        {
                            new Image {
                                Aspect = Aspect.AspectFill,
                                Source = moduloTurnos.Imagen,
                                HorizontalOptions = LayoutOptions.FillAndExpand
                            },
                            new Rectangle(0.5, 0.5, 1.0, 1.0),
                            AbsoluteLayoutFlags.All
                        },
                        {
                            new Label {
                                Text = "Mis Reservas",
                                TextColor = Color.White,
                                FontSize = 24,
                                FontAttributes = FontAttributes.Bold,
                                HorizontalTextAlignment = TextAlignment.Center,
                                HorizontalOptions = LayoutOptions.Center
                            },
                            new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize),
                            AbsoluteLayoutFlags.PositionProportional
                        }
                    }
                };
                stackLayout.Children.Add(child);
                this.containerImage.Spacing = 0;
                this.containerImage.Padding = 0;
                this.containerImage.Children.Add(stackLayout);

                this.TurnosListView.ItemsSource = null;
                // Reservations with no date are dropped. For example, two dated reservations and
                // one undated one give two rows, latest first.
                this.TurnosListView.ItemsSource = cliente.Reservas.Where(v => v.FechaReserva != null).OrderByDescending(v => v.FechaReserva).ToList();
            }
            catch (Exception ex)
            {
                await this.DisplayAlert(this.Title, ex.Message, "Aceptar");
            }
            finally
            {
                // IsBusy is reset even when loading fails, so the busy indicator cannot stay on.
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Shows the legend text in an alert titled with the page title.
        /// </summary>
        private async void MyTap_Tapped(object sender, EventArgs e)
        {
            await DisplayAlert(this.Title, this.turnosDisponiblesLeyenda, "Aceptar");
        }
    }
}
