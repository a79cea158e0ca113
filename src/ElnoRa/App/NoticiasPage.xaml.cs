/*
 * Shows the current user's news list. The constructor sets up the loading animation and the iOS
 * close button, then starts loading without waiting for it. Loading fetches the items, wraps each
 * body in an HTML document and binds the list. Picking an item opens its detail page modally. Any
 * failure while loading shows a notice and closes this page.
 */
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoticiasPage : ContentPage
    {
        public NoticiasPage()
        {
            InitializeComponent();
            // Caching is turned off on the animation's source.
            gif.Source = new UriImageSource
            {
                Uri = new Uri(BaseService.BASEADDRESS + "/images/gs_animation_white.gif"),
                CachingEnabled = false
            };
            gif.CacheType = FFImageLoading.Cache.CacheType.All;
            // The close button is shown only on iOS and pops this modal page.
            VolverButton.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);
            VolverButton.Clicked += async (sender, e) =>
            {
                await Navigation.PopModalAsync();
            };
            BindingContext = this;
            // This is async void, so the constructor goes on at once; its exceptions are caught
            // inside it.
            LlenarDatos();
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        async void LlenarDatos()
        {
            try
            {
                IsBusy = true;

                // The user's document number is sent as the userName query value.
                var result = await BaseService.GetAsync("api/v1/noticias", $"userName={Settings.NumeroDocumentoSettings.ToString()}");

                var items = JsonConvert.DeserializeObject<List<NoticiaDto>>(result);

                // Wrapping the body here means CuerpoHtml gives the web view a full document.
                items.ForEach(v =>
                {
                    v.Cuerpo = $"<html><body>{v.Cuerpo}</body></html>";
                });

                noticiasListView.ItemSelected += NoticiasListView_ItemSelected;
                // Clearing the source first makes the list view rebind even if the same list was
                // set before.
                noticiasListView.ItemsSource = null;
                noticiasListView.ItemsSource = items;
            }
            catch (Exception e)
            {
                // Any error ends here, including a ForEach on a null list when the response
                // deserializes to null.
                await DisplayAlert(Title, "Próximamente vas a poder leer noticias", "Aceptar");
                await Navigation.PopModalAsync();
            }
            finally
            {

                IsBusy = false;
            }
        }

        private async void NoticiasListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var noticia = e.SelectedItem as NoticiaDto;

            if(noticia != null)
            {
                await Navigation.PushModalAsync(new NoticiaPage(noticia));

                // Clearing the selection lets the same item be picked again; the resulting null
                // selection event is skipped by the check above.
                noticiasListView.SelectedItem = null;
            }
        }
    }
}
