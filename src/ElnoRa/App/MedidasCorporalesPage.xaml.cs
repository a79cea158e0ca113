/*
 * Shows the active user's body measurements as a list. On construction it loads an animation
 * without caching, fetches the measurements, keeps those without a FechaBaja, sorts them newest
 * first and toggles an empty-state label. Selecting a row opens a detail page for that
 * measurement.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;


using DTOs.Xamarin;
using Newtonsoft.Json;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedidasCorporalesPage : ContentPage
    {
        public MedidasCorporalesPage()
        {
            InitializeComponent();

            // CachingEnabled false together with CacheType None makes the animation load fresh
            // each time instead of from cache.
            gif.Source = new UriImageSource { Uri = new Uri($"{BaseService.BASEADDRESS}/images/gs_animation_white.gif"), CachingEnabled = false };
            gif.CacheType = FFImageLoading.Cache.CacheType.None;

            listView.ItemSelected += ListView_ItemSelected;

            BindingContext = this;

            FillData();
        }

        async void FillData()
        {
            try
            {
                IsBusy = true;

                var usuario = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;

                var json = await BaseService.GetAsync("api/v1/cliente/medidas/xamarin", $"idCliente={usuario.Id}");
                // An empty or whitespace response leaves the list as it is and shows no alert.
                if (string.IsNullOrWhiteSpace(json)) return;

                // The query is deferred, so each Count() below re-runs the filter and sort. With
                // zero rows, the label shows and the list hides.
                var listado = JsonConvert.DeserializeObject<List<MedidaXamDto>>(json)
                              .Where(v => v.FechaBaja == null)
                              .OrderByDescending(v => v.Fecha);
                
                listView.ItemsSource = listado;

                lblNoRows.IsVisible = listado.Count() == 0;
                listView.IsVisible = listado.Count() > 0;
            }
            catch (Exception ex)
            {
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                // Running in finally clears the busy state even after a failed request.
                IsBusy = false;
            }
        }

        async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var medida = e.SelectedItem as MedidaXamDto;
            if (medida != null)
            {
                await Navigation.PushAsync(new MedidaCorporalPage(medida));
            }
            // Clearing the selection lets the same row be tapped again. This raises ItemSelected
            // with null, which the check above skips.
            listView.SelectedItem = null;
        }        
    }
}
