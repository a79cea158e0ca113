/*
 * Shows the signed-in customer's payment history. On construction it looks up the customer record
 * for the session user, fetches that customer's payments from the server and lists them newest
 * first. Tapping a payment opens an alert with its details. On iOS a visible button closes the
 * modal page.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using DTOs.Xamarin;
using Newtonsoft.Json;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using ElnoRa.Web.DTOs.Abonos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistorialPagosPage : ContentPage
    {
        public HistorialPagosPage()
        {
            this.InitializeComponent();

            // The loading animation is fetched from the server's base address, with caching turned
            // off in both the image source and the image control.
            this.gif.Source = new UriImageSource { Uri = new Uri(BaseService.BASEADDRESS + "/images/gs_animation_white.gif"), CachingEnabled = false };
            this.gif.CacheType = FFImageLoading.Cache.CacheType.None;

            // Usar un botón en vez de ToolbarItem para forzar compatibilidad en iOS
            this.VolverButton.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);
            // Popping the modal stack assumes this page was pushed with a modal navigation call.
            this.VolverButton.Clicked += async (sender, e) => await Navigation.PopModalAsync();

            this.BindingContext = this;
            // This is an async void call, so the constructor does not wait for it; the method
            // catches its own exceptions.
            this.LlenarDatos();

            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        private async void LlenarDatos()
        {
            try
            {
                IsBusy = true;
                // If no user is stored in the session, reading Id throws, and the catch below
                // shows that as an alert.
                var usuario = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;
                var cliente = JsonConvert.DeserializeObject<ClienteXamDto>(
                    await BaseService.GetAsync("api/v1/cliente/xamarin", $"id={usuario.Id}"));
                var responseString =
                    await BaseService.GetAsync($"api/v1/pago/{cliente.Id}", string.Empty);
                var lista = JsonConvert.DeserializeObject<System.Collections.Generic.List<PagoIndexDto>>(responseString);

                // Suscribirse al evento ItemSelected para mostrar el detalle al tocar
                pagosListView.ItemSelected += PagosListView_ItemSelected;

                // Clearing ItemsSource before assigning the sorted copy makes the list rebind.
                pagosListView.ItemsSource = null;
                pagosListView.ItemsSource = lista.OrderByDescending(v => v.FechaPago).ToList();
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

        private async void PagosListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is PagoIndexDto pago)
            {
                // Deseleccionar item para que el usuario pueda volver a seleccionarlo
                pagosListView.SelectedItem = null;

                var sb = new StringBuilder();
                sb.AppendLine("Abono: " + pago.Abono);
                sb.AppendLine("Pago: " + pago.FechaPago.ToString("dd/MM/yyyy"));
                // The due date line is added only when ProximoVencimiento has a value.
                if (pago.ProximoVencimiento.HasValue)
                {
                    sb.AppendLine("Vencimiento: " + pago.ProximoVencimiento.Value.ToString("dd/MM/yyyy"));
                }

                await DisplayAlert("Detalle de Pago", sb.ToString(), "Aceptar");
            }
        }
    }
}
