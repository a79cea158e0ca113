/*
 * Shows a list of muscle groups fetched from the service, and opens an EnciclopediaPage for the
 * group the user taps. The constructor sets up the animated gif, the binding context and the
 * selection handler, then starts LlenarDatos without awaiting it, so the list fills in after the
 * constructor returns. LlenarDatos adds an image header to container, requests the groups as JSON
 * and maps each one to a GrupoMuscularData row for listView. Load or parse failures surface as an
 * alert, and IsBusy is set for the duration of the load.
 */
using FFImageLoading.Cache;
using Newtonsoft.Json;
using ElnoRa.App.Services;
using ElnoRa.Web.DTOs.Rutina;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GrupoMuscularPage : ContentPage
    {
        public GrupoMuscularPage()
        {
            InitializeComponent();
            // Caching is turned off on both the source and the control, so the gif is downloaded
            // again each time the page is built.
            gif.Source = new UriImageSource() { Uri = new Uri(BaseService.BASEADDRESS + "/images/gs_animation_white.gif"), CachingEnabled = false };
            gif.CacheType = CacheType.None;
            BindingContext = this;
            this.listView.ItemSelected += ListView_ItemSelected;
            // LlenarDatos is async void, so it catches its own exceptions; anything it let escape
            // could not be caught here.
            LlenarDatos();
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, string.Empty);
        }


        async void ListView_ItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            var itemSelected = ((ListView)sender).SelectedItem as GrupoMuscularData;
            if (itemSelected != null)
            {
                Guid grupoMuscularId = itemSelected.Id;
                string title = itemSelected.Nombre;
                ((ListView)sender).SelectedItem = null;
                await Navigation.PushAsync(new EnciclopediaPage(grupoMuscularId, title));
            }

        }

        private async void LlenarDatos()
        {
            try
            {
                IsBusy = true;
                UriImageSource source = new UriImageSource { Uri = new Uri(BaseService.BASEADDRESS + "/images/enciclopedia.png"), CachingEnabled = false };
                StackLayout header = new StackLayout()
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
                                // With AbsoluteLayoutFlags.All, bounds (0.5, 0.5, 1, 1) center the
                                // image and make it fill the layout. The label keeps its natural
                                // size and is centered only by its proportional position.
                                Children =
                                {
                                    new Image { Aspect = Aspect.AspectFill, Source=source, HeightRequest = 300,VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, }.Apply(t => AbsoluteLayout.SetLayoutBounds(t, new Rectangle(0.5, 0.5, 1, 1))).Apply(t => AbsoluteLayout.SetLayoutFlags(t, AbsoluteLayoutFlags.All)),
                                    new Label{ Text = "ENCICLOPEDIA DE EJERCICIOS", TextColor = Color.White, FontSize = 24, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Center }.Apply(t => AbsoluteLayout.SetLayoutBounds(t, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize))).Apply(t => AbsoluteLayout.SetLayoutFlags(t, AbsoluteLayoutFlags.PositionProportional)),
                                }
                        }
                    }
                };
                container.Spacing = 0;
                container.Padding = 0;
                container.Children.Add(header);
                string resultJson = await BaseService.GetAsync("api/v1/rutina/gruposmusculares", string.Empty, false, "");
                // If the response body is JSON null, lista is null and the Select below throws,
                // which the catch reports as an alert.
                List<GrupoMuscular> lista = JsonConvert.DeserializeObject<List<GrupoMuscular>>(resultJson);

                // ToList builds the rows once, and every row gets the same fixed image URI
                // whatever the group is.
                this.listView.ItemsSource = lista.Select(v => new GrupoMuscularData
                {
                    Id = v.Id,
                    Nombre = v.Nombre,
                    Link = ImageSource.FromUri(new Uri("http://upload.wikimedia.org/wikipedia/commons/5/55/Tamarin_portrait.JPG"))
                }).ToList();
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



    /// <summary>
    /// A row built by LlenarDatos; its Id and Nombre become the arguments to EnciclopediaPage when
    /// it is selected.
    /// </summary>
    public class GrupoMuscularData
    {
        public Guid Id { get; set; }
        public ImageSource Link { get; set; }
        public string Nombre { get; set; }
    }

    public static class ViewExtensions
    {
        /// <summary>
        /// Runs the action on the view and returns the view, so attached properties can be set
        /// inside an initializer.
        /// </summary>
        public static T Apply<T>(this T view, Action<T> action)
        {
            action(view);
            return view;
        }
    }
}
