/*
 * Shows a directory of gyms fetched from the server, filters it by name as the user types, and on
 * selection switches the app to that gym's service and colours. Loading starts unawaited from the
 * constructor, so the search handler checks whether the list has loaded. Selecting a gym saves it
 * in Settings and opens either registration or the main page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GymListPage : ContentPage
    {
        IList<GymViewModel> gyms;
        public GymListPage(string gymName = "")
        {
            InitializeComponent();
            gif.Source = new UriImageSource
            {
                Uri = new Uri(BaseService.BASEADDRESS + "/images/gs_animation_white.gif"),
                CachingEnabled = false
            };
            gif.CacheType = FFImageLoading.Cache.CacheType.None;
            listView.ItemSelected += ListView_ItemSelected;
            searchGym.TextChanged += SearchGym_TextChanged;
            // Not awaited: the constructor returns while the list is still loading, and any error
            // surfaces as an alert.
            FillGymList();
            BindingContext = this;
        }

        async void FillGymList()
        {
            try
            {
                // Points BaseService at the gym directory; selecting a gym later repoints it at
                // that gym's own service.
                BaseService.BASEADDRESS = BaseService.DIRECTORYADDRESS;
                var json = await BaseService.GetAsync("v1/gym", "", true);
                gyms = JsonConvert.DeserializeObject<List<GymViewModel>>(json);
                listView.ItemsSource = gyms.OrderBy(v => v.Nombre).ToList();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error!!", ex.Message, "OK");
            }
        }

        void SearchGym_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(searchGym.Text))
            {
                // Clearing the box empties the list instead of showing all gyms again.
                listView.ItemsSource = null;
                return;
            }
            // One or two characters leave the current results in place; filtering starts at three,
            // once the gym list has loaded.
            if (searchGym.Text.Length <= 2 || gyms == null)
                return;
            // Case-insensitive substring match; a whitespace-only query of three or more
            // characters, such as three spaces, matches every gym.
            var src = gyms.Where(v => v.Nombre.ToLower().Contains(searchGym.Text.ToLower()) || string.IsNullOrWhiteSpace(searchGym.Text)).OrderBy(v => v.Nombre).ToList();
            listView.ItemsSource = null;
            listView.ItemsSource = src;
        }


        async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                IsBusy = true;

                if (e.SelectedItem is GymViewModel item)
                {
                    BaseService.BASEADDRESS = item.ServicioRest;

                    string colores = await BaseService.GetAsync("/images/color.txt", "", false);
                    // color.txt is read as comma-separated values, first then second; with fewer
                    // than two entries the index throws and the catch shows the message.
                    App.Parameters = new GymParamViewModel
                    {
                        Color1 = colores.Split(',')[0],
                        Color2 = colores.Split(',')[1]
                    };

                    App.Current.Resources["Primary"] = Color.FromHex(App.Parameters.Color1);
                    App.Current.Resources["PrimaryDark"] = Color.FromHex (App.Parameters.Color2);
                    App.Current.Resources["Accent"] = Color.FromHex(App.Parameters.Color1);

                    Settings.NombreGymSettings = item.Nombre;
                    Settings.GymServiceRestSettings = item.ServicioRest;
                    // A stored document type of 0 or a blank document number sends the user to
                    // registration first.
                    if (Settings.TipoDocumentoSettings == 0 || string.IsNullOrWhiteSpace(Settings.NumeroDocumentoSettings))
                        Application.Current.MainPage = new RegisterPage();
                    else
                        Application.Current.MainPage = new MainPage();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error!!", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
