/*
 * Fetches all exercises from api/v1/ejercicio and keeps those flagged EsBrimeTro that have a
 * non-blank Link, sorted by name, as the list's items. Tapping one opens a ClasePage with that
 * class's link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ElnoRa.App.DTOs;
using ElnoRa.App.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace brimetro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClasesPage : ContentPage
    {
        public ClasesPage()
        {
            InitializeComponent();
            listView.ItemSelected += ListView_ItemSelected;
            // LlenarDatos is async void, so the constructor returns at its first await and the
            // list fills in later.
            LlenarDatos();
        }

        private async void LlenarDatos()
        {
            try
            {
                IsBusy = true;
                // A failed request or unreadable reply ends in the catch, which shows the
                // exception message.
                var ejercicios = JsonConvert.DeserializeObject<List<Ejercicio>>(await BaseService.GetAsync("api/v1/ejercicio", string.Empty));
                // The recorded classes are the exercises marked EsBrimeTro that have a video link.
                listView.ItemsSource = ejercicios.Where(v => v.EsBrimeTro == true && !string.IsNullOrWhiteSpace(v.Link)).OrderBy(v => v.Nombre).ToList();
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

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The type test also skips the null selection that the reset below raises when it
            // fires this handler again.
            if (e.SelectedItem is Ejercicio clase)
            {
                // Clearing the selection lets the same class be opened again.
                listView.SelectedItem = null;
                await Navigation.PushAsync(new ClasePage(clase.Link));
            }
        }
    }
}
