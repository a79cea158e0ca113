/*
 * Shows one class in a modal page and lets the client book it, cancel an existing booking or just
 * close. The constructor taking an ActividadData and a date stores them, wires the three buttons
 * and fills the labels through LlenarDatos. Booking rechecks the client's remaining turns on the
 * server before posting, and cancelling is refused inside the class's cancellation window. A
 * successful book or cancel sets clase.Estado in place and then pops the modal, and each handler
 * raises IsBusy while it runs and clears it in finally.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DTOs.Xamarin;
using ElnoRa.App.Services;
using ElnoRa.App.DTOs;
using ElnoRa.App.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
    {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReservaPage : ContentPage
        {
        IList<Sede> sedeList = new List<Sede>();
        IList<Actividad> actividadList = new List<Actividad>();
        /// <summary>
        /// The class being shown; the book and cancel handlers set its Estado in place.
        /// </summary>
        ActividadData clase;
        string turnosDisponiblesLeyenda = string.Empty;
        DateTime fecha;
        
        public ReservaPage ()
            {
            InitializeComponent ();
            // Caching is turned off both on the image source and in the FFImageLoading view, so
            // the animation is not served from a cache.
            this.gif.Source = new UriImageSource { Uri = new Uri(BaseService.BASEADDRESS + "/images/gs_animation_white.gif"), CachingEnabled= false };
            gif.CacheType = FFImageLoading.Cache.CacheType.None;
            btnReservado.Clicked += BtnReservado_Clicked;
            btnReservar.Clicked += BtnReservar_Clicked;
            btnCancelar.Clicked += BtnCancelar_Clicked;
            this.LlenarDatos();
            this.BindingContext = this;
            }

        public ReservaPage(ActividadData entidad, DateTime fecha)
            {
            InitializeComponent();
            btnReservado.Clicked += BtnReservado_Clicked;
            btnReservar.Clicked += BtnReservar_Clicked;
            btnCancelar.Clicked += BtnCancelar_Clicked;
            this.clase = entidad;
            this.fecha = fecha;
            // clase and fecha are assigned first because LlenarDatos reads both.
            this.LlenarDatos();
            this.BindingContext = this;
            }

        private async void LlenarDatos()
            {
            try
                {
                IsBusy = true;
                // Exactly one of the two buttons is visible: the cancel-booking button when the
                // class is already booked, the book button otherwise.
                this.btnReservado.IsVisible = clase.EstaReservado;
                this.btnReservar.IsVisible = !clase.EstaReservado;
                // Free places are capacity minus bookings, e.g. Capacidad 20 and CntReservas 15
                // show 5.
                CantidadDisponibles.Text = (clase.Capacidad - clase.CntReservas).ToString();
                CantidadReservas.Text = clase.CntReservas.ToString();
                labelClase.Text = clase.Nombre;
                labelLugar.Text = clase.Lugar;
                labelHorario.Text = clase.Horario + ", " + fecha.ToString("dd-MMM-yy");
            turnosImage.Source = new UriImageSource { Uri = new Uri(BaseService.BASEADDRESS + "/images/turnosespecifico.png"), CachingEnabled = false};
                }
        catch (Exception ex)
        {
            await DisplayAlert(this.Title, ex.Message, "Aceptar");
        }
            finally 
            {
                IsBusy = false;
            }
        }

        private async void MyTap_Tapped(object sender, EventArgs e)
            {
            // Shows the stored turns legend in an alert.
            await DisplayAlert(this.Title, turnosDisponiblesLeyenda, "Aceptar");
            }

        private async void BtnReservar_Clicked(object sender, EventArgs e)
            {
            try
                {
                IsBusy = true;
                // Only Id is used from the session copy; the client is reloaded so the turn count
                // checked below is the server's current one.
                var clienteActivo = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;
                var json = await BaseService.GetAsync("api/v1/cliente/xamarin", $"id={clienteActivo.Id}"); 
                ClienteXamDto cliente = JsonConvert.DeserializeObject<ClienteXamDto>(json);
                // With zero or fewer turns left, nothing is posted and the page stays open.
                if (cliente.TurnosDisponibles <= 0)
                {
                    await DisplayAlert(Title, "No tienes más Clases Disponibles para realizar Reservas", "Aceptar");
                    return;
                }

                try
                    {
                    // The booking is sent as confirmed; ClaseId must be in Guid format or the Guid
                    // constructor throws into the catch below.
                    var jsonReserva = JsonConvert.SerializeObject(new Reserva { ClaseId = new Guid(clase.ClaseId), ClienteId = cliente.Id, EstadoReserva = EstadoReserva.Confirmada });
                    await BaseService.PostAsync("api/v1/reserva", jsonReserva);
                    this.clase.Estado = "RESERVADO";
                    }
                catch (Exception ex)
                    {
                    try
                        {
                        // When the error message is a JSON ResponseError, its Message is shown; if
                        // parsing fails, the raw message is shown instead.
                        ResponseError errormsg = JsonConvert.DeserializeObject<ResponseError>(ex.Message);
                        await DisplayAlert(Title, errormsg.Message, "Aceptar");
                        }
                    catch
                        {
                        await DisplayAlert(Title, ex.Message, "Aceptar");
                        }
                    }

                // Reached whether or not the post succeeded, since its errors are handled above,
                // so the modal closes in both cases.
                await Navigation.PopModalAsync();
                }
            catch (Exception ex)
                {
                // Catches failures of the session lookup, the client fetch and the navigation.
                await DisplayAlert(Title, ex.Message, "Aceptar");
                }
            finally
                {
                IsBusy = false;
                }
            }

        private async void BtnReservado_Clicked(object sender, EventArgs e)
            {
            try
                {
                IsBusy = true;
                // Minutes until the class starts, rounded to a whole number; a class that has
                // already started gives a negative value.
                var minutosRestantes = Convert.ToInt32(this.clase.Fecha.Subtract(DateTime.Now).TotalMinutes);
                // Cancelling is refused at or inside the limit, e.g. 90 minutes left with
                // TiempoMaximoCancelacion 120 is refused, while 180 minutes left goes on to the
                // delete.
                if  (minutosRestantes <= this.clase.TiempoMaximoCancelacion)
                    {
                    await DisplayAlert(this.Title, "No puedes cancelar está clase ya que estás dentro del tiempo límite", "Aceptar");
                    return;
                    }

                await BaseService.DeleteAsync("api/v1/reserva", $"id={this.clase.ReservaId}");
                // Reached only once the delete has succeeded; a failed delete goes to the catch
                // below, so the booking and the page stay.
                this.clase.Estado = string.Empty;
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
                // Closes the modal without touching the booking.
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
