/*
 * Shows one branch's details from a SucursalDto: daily hours, address, email, phone and a photo
 * fetched from the service base address. The constructor wires an iOS-only back button and a tap
 * that dials the displayed phone, then fills the labels and binds the DTO.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Messaging;
using ElnoRa.App.Services;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SucursalPage : ContentPage
    {
        private string telefono = "";

        public SucursalPage(SucursalDto sucursal)
        {
            InitializeComponent();
            // The handler pops a modal page, so this page is expected to be pushed modally.
            VolverButton.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);

            VolverButton.Clicked += async (sender, e) =>
            {
                await Navigation.PopModalAsync();
            };

            // call
            var tap = new TapGestureRecognizer();
            tap.Tapped += Tap_Tapped;
            // Dials whatever lblTelefono shows, which LlenarDatos sets from the DTO.
            llamada.GestureRecognizers.Add(tap);

            // set data
            LlenarDatos(sucursal);

            BindingContext = sucursal;
        }


        private void Tap_Tapped(object sender, EventArgs e)
        {
            var phoneDialer = CrossMessaging.Current.PhoneDialer;
            // On devices that cannot place calls the tap silently does nothing.
            if (phoneDialer.CanMakePhoneCall)
            {
                phoneDialer.MakePhoneCall(lblTelefono.Text, null);
            }
        }

        /// <summary>
        /// Nothing is awaited before the catch, so all assignments complete during the constructor
        /// call.
        /// </summary>
        private async Task LlenarDatos(SucursalDto sucursal)
        {
            try
            {
                IsBusy = true;

                lblHorarioLunes.Text = sucursal.HorarioLunes;
                lblHorarioMartes.Text = sucursal.HorarioMartes;
                lblHorarioMiercoles.Text = sucursal.HorarioMiercoles;
                lblHorarioJueves.Text = sucursal.HorarioJueves;
                lblHorarioViernes.Text = sucursal.HorarioViernes;
                lblHorarioSabado.Text = sucursal.HorarioSabado;
                lblHorarioDomingo.Text = sucursal.HorarioDomingo;
                lblDireccion.Text = sucursal.Direccion;
                lblEmail.Text = sucursal.Email;
                lblTelefono.Text = sucursal.Telefono;

                // With caching off, the photo is downloaded again each time the page is built.
                imgSucursal.Source = new UriImageSource() {
                    Uri = new Uri(BaseService.BASEADDRESS + "/images/fotogym.png"),
                    CachingEnabled = false
                };
            }
            catch (Exception ex)
            {
                // Any failure, such as a malformed base address, is shown as an alert titled with
                // the page title.
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                IsBusy = false;
            }
        }

    }
}
