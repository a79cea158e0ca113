/*
 * Shows the list of branches and marks which ones the logged-in client may use, then opens a
 * branch's page modally when one is tapped. The constructor starts the load without awaiting it,
 * so the list fills in after the page appears. The load fetches the client again by id and then
 * every branch, and sets access flags on each branch. Only then does it attach the tap handler.
 */
using DTOs.Xamarin;

using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SucursalesPage : ContentPage
    {
        public SucursalesPage()
        {
            InitializeComponent();
            // The animation is loaded from the server with caching turned off here and on the
            // image control below.
            gif.Source = new UriImageSource { Uri = new Uri(BaseService.BASEADDRESS + "/images/gs_animation_white.gif"), CachingEnabled = false };
            gif.CacheType = FFImageLoading.Cache.CacheType.None;
            BindingContext = this;
            LlenarDatos();
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }
        /// <summary>
        /// Any failure while loading, including a missing session user, is shown in an alert
        /// instead of crashing the page.
        /// </summary>
        private async void LlenarDatos()
        {
            try
            {
                IsBusy = true;
                var usuario = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;
                var jsonCliente = await BaseService.GetAsync("api/v1/cliente/xamarin", "id=" + usuario.Id, false);
                var cliente = Newtonsoft.Json.JsonConvert.DeserializeObject<ClienteXamDto>(jsonCliente);
                var jsonSedes = await BaseService.GetAsync("api/v1/sede", string.Empty, false);
                var lista = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<SucursalDto>>(jsonSedes);
                // A branch is accessible if it is the client's home branch or belongs to any of
                // the client's subscriptions. For example, with home branch 3 and one subscription
                // covering branch 5, only branches 3 and 5 get access.
                foreach (var item in lista)
                {
                    item.NoTieneAcceso = true;
                    if (cliente.SedeId == item.Id)
                    {
                        item.TieneAcceso = true;
                        item.NoTieneAcceso = false;
                    }
                    else if (cliente.Abonos.Any(v => v.Sedes.Any(x => x.Id.Equals(item.Id))))
                    {
                        item.TieneAcceso = true;
                        item.NoTieneAcceso = false;
                    }
                }
                sucursalesListView.ItemSelected += SucursalesListView_ItemSelected;
                // The source is cleared first so the list redraws with the new items.
                sucursalesListView.ItemsSource = null;
                sucursalesListView.ItemsSource = lista;
            }
            catch (Exception e)
            {
                await DisplayAlert(Title, e.Message, "Aceptar");
            }
            finally
            {
                IsBusy = false;
            }
        }
        private async void SucursalesListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is SucursalDto sucursal)
            {
                // Clearing the selection lets the same branch be tapped again. The change it
                // triggers carries a null item, which the type check above ignores.
                sucursalesListView.SelectedItem = null;
                await Navigation.PushModalAsync(new SucursalPage(sucursal));
            }
        }

    }
}
