using System;
using DTOs.Xamarin;
using Newtonsoft.Json;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : ContentPage
    {
        public RegisterPage()
        {
            InitializeComponent();
            // Until a gym is chosen the label keeps asking for one.
            if (!string.IsNullOrWhiteSpace(Settings.NombreGymSettings))
            {
                lblGimnasio.Text = Settings.NombreGymSettings;
            }
            btnGimnasio.Clicked += (sender, e) => Application.Current.MainPage = new GymListPage();
            btnIngresar.Clicked += BtnIngresar_Clicked;
        }

        private async void BtnIngresar_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(Settings.GymServiceRestSettings))
            {
                await DisplayAlert(Title, "Primero elegí tu gimnasio", "Aceptar");
                return;
            }
            try
            {
                IsBusy = true;
                // Same lookup as the side menu: the DNI type id upper-cased and the typed number.
                var queryparams = $"tipoDocumento={"55436be1-3dd6-e711-bf48-340286300989".ToUpper()}&numeroDocumento={txtNroDoc.Text}";
                var persona = JsonConvert.DeserializeObject<PersonaXamDto>(await BaseService.GetAsync("api/v1/persona/xamarin", queryparams));
                Settings.NumeroDocumentoSettings = persona.NroDocumento;
                // Any value but zero counts as a saved document type; 1 stands for DNI.
                Settings.TipoDocumentoSettings = 1;
                Application.Current.MainPage = new MainPage();
            }
            catch (Exception)
            {
                await DisplayAlert(Title, "No encontramos ese documento en " + Settings.NombreGymSettings, "Aceptar");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
