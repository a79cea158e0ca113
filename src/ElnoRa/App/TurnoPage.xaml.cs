using ElnoRa.App.DTOs;
using ElnoRa.App.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TurnoPage : ContentPage
    {
        /// <summary>
        /// Holds the id passed to the Guid constructor; the parameterless constructor leaves it at
        /// its default value.
        /// </summary>
        private Guid HorarioId;

        IList<Sede> sedeList = new List<Sede>();
        IList<Actividad> actividadList = new List<Actividad>();

        public TurnoPage()
        {
            InitializeComponent();
            // The animated gif is fetched from the service base address with caching turned off on
            // both the source and the FFImageLoading cache type, so it is downloaded again each
            // time the page is built.
            gif.Source = new UriImageSource()
            {
                Uri = new Uri(BaseService.BASEADDRESS + "/images/gs_animation_white.gif"),
                CachingEnabled = false
            };
            gif.CacheType = FFImageLoading.Cache.CacheType.None;
            // Handlers are attached once here; the Guid constructor chains to this one, so both
            // ways of building the page share this wiring.
            btnCancelar.Clicked += BtnCancelar_Clicked;
            btnGuardar.Clicked += BtnGuardar_Clicked;
            btnCerrar.Clicked += BtnCerrar_Clicked;
            ReservaDatePicker.DateSelected += ReservaDatePicker_DateSelected;

            // Called without await because it is async void; any exception inside it is caught
            // there and shown as an alert.
            LlenarDatos();
            // Binding to the page itself lets the XAML bind to page properties such as IsBusy.
            BindingContext = this;
        }
        /// <summary>
        /// Chaining to this() makes the base setup and LlenarDatos run before HorarioId is assigned
        /// and LlenarDatosReserva starts.
        /// </summary>
        public TurnoPage(Guid id):this()
        {
            HorarioId = id;
            LlenarDatosReserva();
        }
        /// <summary>
        /// Follows the page's shared pattern: set IsBusy, do the work, show any exception message
        /// under the page Title, then clear IsBusy in finally.
        /// </summary>
        private async void LlenarDatosReserva() {
            try
            {
                IsBusy = true;
                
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
        private async void ReservaDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            try
            {
                IsBusy = true;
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
        private async void BtnCerrar_Clicked(object sender, EventArgs e)
        {
          
            // Closes the modal directly, with no busy flag or alert on failure.
            await Navigation.PopModalAsync();
        }

        private async void LlenarDatos()
        {
            try
            {
                IsBusy = true;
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
        private async void BtnGuardar_Clicked(object sender, EventArgs e)
        {
            try
            {
                IsBusy = true;
                
                // The toast comes from the platform IToast implementation and is shown before the
                // modal closes.
                DependencyService.Get<IToast>().Long("Los datos se guardaron correctamente");
                    await Navigation.PopModalAsync();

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
        private async void BtnCancelar_Clicked(object sender, EventArgs e)
        {
            try
            {
                IsBusy = true;
                // The pop happens inside the try, so a navigation failure becomes an alert, and
                // finally still resets IsBusy.
                await Navigation.PopModalAsync();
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
    }
}
