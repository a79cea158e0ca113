/*
 * Shows teachers fetched from the web API as rows with a photo, a name and a one-line activity
 * summary, and opens a messages page for the tapped row. The constructor sets up a non-cached
 * loading animation, binds the page to itself, hooks the tap handler and starts the fetch, which
 * fills the list or shows an alert on failure.
 */
using FFImageLoading.Forms;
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
    public partial class ProfesoresPage : ContentPage
    {
        public ProfesoresPage()
        {
            InitializeComponent();

            this.gif.Source = new UriImageSource()
            {
                Uri = new Uri(BaseService.BASEADDRESS + "/images/gs_animation_white.gif"),
                CachingEnabled = false
            };
            this.gif.CacheType = FFImageLoading.Cache.CacheType.None;

            this.BindingContext = this;

            this.listView.ItemTapped += ListView_ItemTapped;

            // This async void call is not awaited, so the constructor returns before the data
            // arrives; its errors are handled inside LlenarDatos.
            LlenarDatos();
        }

        async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var listView = sender as ListView;
            var profesor = listView.SelectedItem as ProfesorData;

            if (profesor != null)
            {
                await Navigation.PushAsync(new MensajesPage(profesor.Id, profesor.NombreCompleto));
            }

            // Clearing the selection removes the row highlight once navigation has completed.
            listView.SelectedItem = null;
        }

        private async void LlenarDatos()
        {
            try
            {
                this.IsBusy = true;
                var response = await BaseService.GetAsync("api/v1/profesor", string.Empty, false);
                var profesores = JsonConvert.DeserializeObject<List<Profesor>>(response);
                this.listView.ItemsSource = (from v in profesores
                                            select new ProfesorData
                                            {
                                                Id = v.Id,
                                                NombreCompleto = v.NombreCompleto,
                                                Actividad = (v.Actividades.Count == 0) ? "Profesor sin Actividad Asignada" : "Profesor de " + ((v.Actividades.Count > 1) ? v.Actividades.First().Nombre + "..." : v.Actividades.First().Nombre),
                                                Foto = ImageHelper.ImageFromBase64(v.Foto.Replace("data:image/png;base64,", ""))
                                            }).ToList();
                
            }
            catch (Exception ex)
            {
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                // Runs on both success and failure, so the busy flag is always reset.
                this.IsBusy = false;
            }
            
        }
    }

    
    public class ProfesorData
    {
        public Guid Id { get; set; }
        public string NombreCompleto { get; set; }
        public string Actividad { get; set; }
        public ImageSource Foto { get; set; }
    }
}
