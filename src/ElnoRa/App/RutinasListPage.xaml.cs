/*
 * Shows the active client's routines from the API and opens a detail page for a tapped row. The
 * constructor starts loading without awaiting it, and the selection handler pushes the page and
 * clears the selection.
 */
using System;
using System.Linq;

using Xamarin.Forms;

using ElnoRa.App.Services;
using ElnoRa.App.Helpers;

using Newtonsoft.Json;
using DTOs.Xamarin;

namespace ElnoRa.App
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer

    public partial class RutinasListPage : ContentPage
    {
        public RutinasListPage()
        {
            InitializeComponent();
            // The animation is loaded from the server with caching turned off, both here and on
            // the view itself.
            gif.Source = new UriImageSource()
            {
                CachingEnabled = false,
                Uri = new Uri(BaseService.BASEADDRESS + "/images/gs_animation_white.gif")
            };

            gif.CacheType = FFImageLoading.Cache.CacheType.None;

            listView.ItemSelected += ListView_ItemSelected;
            BindingContext = this;
            FillData();
        }

        private async void FillData()
        {
            try
            {
                this.IsBusy = true;

                //Obtiene Datos de Usuario
                var cliente = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;

                // If the session holds no client, reading its Id throws, and the catch block shows
                // that message.
                var ret = await BaseService.GetAsync("api/v1/cliente/rutina/xamarin", "idCliente=" + cliente.Id.ToString(), false);

                // An empty response leaves both the list and the no-rows label as they were, while
                // finally still clears the busy flag.
                if (string.IsNullOrWhiteSpace(ret)) { return; }

                // Drops records with FechaBaja set and sorts the newest FechaHasta first: three
                // records with one dropped show two rows. The query is deferred, so each Count
                // call runs it again.
                var data = JsonConvert.DeserializeObject<System.Collections.Generic.List<RutinaXamDto>>(ret).Where(v => v.FechaBaja == null).OrderByDescending(v => v.FechaHasta);
                listView.ItemsSource = data;
                lblNoRows.IsVisible = data.Count() == 0;
                listView.IsVisible = data.Count() > 0;
            }
            catch (Exception err)
            {
                await DisplayAlert(this.Title, err.Message, "Ok");
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as RutinaXamDto;
            if (item != null)
            {
                await Navigation.PushAsync(new DeportPage(item));
            }

            // Clearing the selection lets the same row be tapped again. It raises this handler
            // with a null item, which the check above skips.
            listView.SelectedItem = null;
        }

    }
}
