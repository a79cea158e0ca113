/*
 * Shows the signed-in client's profile and lets them change only the phone numbers. The
 * constructor binds the page to itself, loads document types from the API and fills the fields
 * from the client stored in Session under the active-user key. Saving reads the client again from
 * the API, overwrites the two phone fields, sends it back with PUT and then copies the phones into
 * the session object. Both flows set IsBusy while they run and show any exception's message in an
 * alert.
 */
namespace ElnoRa.App {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using FFImageLoading.Forms;
    using FFImageLoading.Cache;
    using ElnoRa.App.Services;
    using ElnoRa.App.Helpers;
    using ElnoRa.App.DTOs;
    using Newtonsoft.Json;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyProfilePage : ContentPage {
        
        public MyProfilePage() {
            this.InitializeComponent();
            this.BindingContext = this;
            // Caching is turned off both on the image source and in FFImageLoading, so the
            // animation is fetched from the server each time.
            gif.Source = new UriImageSource { Uri = new Uri(BaseService.BASEADDRESS + "/images/gs_animation_white.gif"), CachingEnabled = false };
            gif.CacheType = CacheType.None;
            btnCancelar.Clicked += BtnCancelar_Clicked;
            // Not awaited: the constructor returns before the fields are filled, and errors
            // surface through the alert inside LlenarDatos.
            LlenarDatos();
        }
        
        protected override void OnAppearing() {
            base.OnAppearing();
        }
        
        private void BtnCancelar_Clicked(object sender, EventArgs e) {
            // Replaces the whole root page, dropping this one without saving.
            Application.Current.MainPage = new MainPage();
        }
        
        private async void BtnGuardar_Clicked(object sender, EventArgs e) {
            try {
                IsBusy = true;
                var clienteSesion = Session.Get(Constantes.UsuarioActivoKey) as global::DTOs.Xamarin.ClienteXamDto;
                // Reading the full record from the API keeps every other field at its server
                // value; only the two phones change before the PUT.
                var cliente = JsonConvert.DeserializeObject<Cliente>(await BaseService.GetAsync("api/v1/cliente", $"id={clienteSesion.Id}", false));
                cliente.Telefono = txtTelefono.Text;
                cliente.Celular = txtCelu.Text;
                await BaseService.PutAsync("api/v1/cliente", JsonConvert.SerializeObject(cliente), false);
                // The session copy shows the saved phones when the page opens again.
                clienteSesion.Telefono = cliente.Telefono;
                clienteSesion.Celular = cliente.Celular;
                DependencyService.Get<IToast>().Long("Los datos se guardaron correctamente");
            } catch (Exception ex) {
                await DisplayAlert("", ex.Message, "Aceptar");
            } finally {
                IsBusy = false;
            }
        }
        
        private async void LlenarDatos() {
            try {
                IsBusy = true;
                var tiposDocumento = JsonConvert.DeserializeObject<List<TipoDocumento>>(await BaseService.GetAsync("api/v1/tipodocumento", ""));
                pkTipoDoc.ItemsSource = tiposDocumento.Select(v => v.Nombre).ToList();
                var clienteSesion = Session.Get(Constantes.UsuarioActivoKey) as global::DTOs.Xamarin.ClienteXamDto;
                txtNombre.Text = clienteSesion.Nombre;
                txtApellido.Text = clienteSesion.Apellido;
                txtEmail.Text = clienteSesion.CorreoElectronico;
                txtFechaNac.Date = clienteSesion.FechaNacimiento;
                txtNroDoc.Text = clienteSesion.NroDocumento;
                txtTelefono.Text = clienteSesion.Telefono;
                txtCelu.Text = clienteSesion.Celular;
                var index = 0;
                foreach (var td in tiposDocumento) {
                    // Exact, case-sensitive match: for the names Pasaporte then DNI, the index
                    // ends at 1. With no match, the picker stays unselected.
                    if (td.Nombre.Equals("DNI")) {
                        pkTipoDoc.SelectedIndex = index;
                        break;
                    }
                    index++;
                }
            } catch (Exception ex) {
                await DisplayAlert(Title, ex.Message, "Aceptar");
            } finally {
                IsBusy = false;
            }
        }
    }
}
