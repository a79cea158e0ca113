/*
 * Shows the active client's diets: on construction the page fetches them from the API, drops any
 * with a removal date, sorts the rest newest end date first, and shows either the list or an
 * empty-state label. Tapping a row opens a detail page for that diet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DTOs.Xamarin;
using ElnoRa.App.DTOs;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dietas : ContentPage
    {
        public Dietas()
        {
            InitializeComponent();
            // The animation is loaded from the server with caching disabled at both the image
            // source and the loader.
            gif.Source = new UriImageSource
            {
                Uri = new Uri($"{BaseService.BASEADDRESS}/images/gs_animation_white.gif"),
                CachingEnabled = false
            };
            gif.CacheType = FFImageLoading.Cache.CacheType.None;
            listView.ItemSelected += ListView_ItemSelected;
            // Binding the page to itself makes its own properties, such as IsBusy, the binding
            // source.
            this.BindingContext = this;
            FillData();
        }

        async void FillData()
        {
            try
            {
                this.IsBusy = true;
                var usuario = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;
                var respuesta = await BaseService.GetAsync("api/v1/cliente/dieta/xamarin", $"idCliente={usuario.Id}");
                // An empty reply leaves the list and label untouched; finally still clears IsBusy.
                if (String.IsNullOrWhiteSpace(respuesta))
                    return;
                var dietas = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DietaXamDto>>(respuesta);
                // This query is deferred, so each Count() below re-runs the filter and sort.
                var list = dietas.Where(v => !v.FechaBaja.HasValue).OrderByDescending(v => v.FechaHasta);
                listView.ItemsSource = list;
                lblNoRows.IsVisible = list.Count() == 0;
                listView.IsVisible = list.Count() > 0;

            }
            catch (Exception ex)
            {
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is DietaXamDto v)
            {
                await this.Navigation.PushAsync(new DietaPage(v));
            }
            // Clearing the selection lets the same row be tapped again; the resulting null
            // selection event fails the type check and is ignored.
            listView.SelectedItem = null;
        }
    }
}
