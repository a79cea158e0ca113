/*
 * Shows the exercises of one muscle group as a header, with an image and the group name, above a
 * tappable list. Each constructor loads the animated gif, binds the page to itself and hooks list
 * selection, then starts LlenarDatos without awaiting it, so the list fills in after construction
 * returns. LlenarDatos requests "api/v1/ejercicio" and keeps the exercises whose Link is not blank
 * and whose GrupoMuscularId matches the page's. Tapping a row clears the selection and opens
 * VideoPage modally with that exercise's id.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using Newtonsoft.Json;
using ElnoRa.App.DTOs;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnciclopediaPage : ContentPage
    {
        /// <summary>
        /// Read by the filter in LlenarDatos, and set only by the two-argument constructor.
        /// </summary>
        private Guid grupoMuscularId;
        private string grupoMuscularName;

        public EnciclopediaPage()
        {
            InitializeComponent();
            // Caching is turned off on both the image source and the FFImageLoading view, so the
            // gif is fetched again each time.
            gif.Source = new UriImageSource { Uri = new Uri(Services.BaseService.BASEADDRESS + "/images/gs_animation_white.gif"), CachingEnabled = false };
            gif.CacheType = FFImageLoading.Cache.CacheType.None;
            BindingContext = this;
            listView.ItemSelected += ListView_ItemSelected;

            //método
            LlenarDatos();
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        public EnciclopediaPage(Guid grupoMuscularId, string grupoMuscularName)
        {
            // Both fields must be assigned before LlenarDatos runs, because the header label and
            // the list filter read them.
            this.grupoMuscularId = grupoMuscularId;
            this.grupoMuscularName = grupoMuscularName;
            InitializeComponent();
            gif.Source = new UriImageSource { Uri = new Uri(Services.BaseService.BASEADDRESS + "/images/gs_animation_white.gif"), CachingEnabled = false };
            gif.CacheType = FFImageLoading.Cache.CacheType.None;
            BindingContext = this;
            listView.ItemSelected += ListView_ItemSelected;

            //método
            LlenarDatos();
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = ((ListView)sender).SelectedItem as EnciclopediaData;
            if (item != null)
            {
                var id = item.EjercicioId.ToString();
                ((ListView)sender).SelectedItem = null;
                // The Guid is passed to VideoPage as a string.
                await Navigation.PushModalAsync(new VideoPage(id));
            }
        }

        /// <summary>
        /// Runs as async void from the constructors. Every exception is caught below, so failures
        /// show up as an alert rather than escaping to the caller.
        /// </summary>
        private async void LlenarDatos()
        {
            try
            {
                // Stays true for the whole load and is reset in finally, even when the request or
                // parsing fails.
                IsBusy = true;
                #region Header

                //Imagen para el header
                var img = new UriImageSource();
                // Caching is disabled, so the header image is downloaded on each load.
                img.Uri = new Uri($"{Services.BaseService.BASEADDRESS}/images/enciclopedia.png");
                img.CachingEnabled = false;

                // Fixed 300 high: the image fills the whole AbsoluteLayout through proportional
                // bounds (0.5,0.5,1,1 with All), while the label uses AutoSize and is only
                // centred by position.
                var header = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 300,
                    ClassId = "Enciclopedia",
                    Padding = 0,
                    Spacing = 0,
                    Children =
                        {
                            new AbsoluteLayout
                            {
                                // Each entry is a view, bounds and flags triple. The proportional
                                // bounds (0.5, 0.5, 1, 1) with All make the image cover the
                                // layout, and AutoSize with PositionProportional centres the label
                                // at its natural size.
                                Children =
                                {
                                    {
                                    new Image
                                    {
                                        Aspect = Aspect.AspectFill,
                                        Source = img,
                                        HeightRequest = 300,
                                        VerticalOptions = LayoutOptions.FillAndExpand,
                                        HorizontalOptions = LayoutOptions.FillAndExpand
                                    },
                                        new Rectangle(0.5, 0.5, 1, 1),
                                        AbsoluteLayoutFlags.All
                                    },
                                    {
                                    new Label
                                    {
                                        Text = grupoMuscularName,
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
                            }
                        }
                };

                #endregion

                // The header is added before the request is awaited, so it shows while the
                // exercises load.
                container.Children.Add(header);
                container.Spacing = 0;
                container.Padding = 0;

                // A null result from deserialization makes the Where below throw
                // ArgumentNullException. The outer catch turns this into an alert.
                var ejercicios = JsonConvert.DeserializeObject<List<Ejercicio>>
                    (await BaseService.GetAsync("api/v1/ejercicio", ""));

                //llenado del Listview
                var datosEjercicio = new List<EnciclopediaData>();
                // The filter checks Link, while the row image is built from ImagenLink.
                foreach (var v in ejercicios.Where(v => !String.IsNullOrWhiteSpace(v.Link) && v.GrupoMuscularId.Equals(grupoMuscularId)))
                {
                    // new Uri throws on a null or malformed ImagenLink. Only that exercise is
                    // skipped, so for three matches with one bad link the list shows two.
                    try
                    {
                        datosEjercicio.Add(new EnciclopediaData
                        {
                            EjercicioId = v.Id,
                            Nombre = v.Nombre,
                            Link = new UriImageSource { Uri = new Uri(v.ImagenLink), CachingEnabled = false }
                        });
                    }
                    catch
                    {
                        continue;
                    }
                }
                //Carga el Listview
                listView.ItemsSource = datosEjercicio;
            }
            catch (Exception ex)
            {
                // The alert shows the page Title as its heading and the exception message as its
                // text.
                await DisplayAlert(this.Title, ex.Message, "Aceptar");
            }
            finally
            {
                this.IsBusy = false;
            }
        }
    }

    /// <summary>
    /// One list row. Link is the row image, and EjercicioId is what ListView_ItemSelected passes on
    /// to VideoPage.
    /// </summary>
    public class EnciclopediaData
    {
        public ImageSource Link { get; set; }
        public string Nombre { get; set; }
        public Guid EjercicioId { get; set; }
    }
}
