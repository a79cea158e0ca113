/*
 * Shows a two-way chat between the signed-in client, read from Session, and one other party whose
 * id and name the second constructor stores. That constructor first runs the parameterless one,
 * which wires the send button, then starts loading the conversation. The load GETs the messages
 * and turns each into a styled MensajeModelo bubble sorted by Fecha. It then replaces lista and
 * may announce unread mail. Sending POSTs one message and, only on success, appends a matching
 * bubble to lista locally instead of reloading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElnoRa.App.DTOs;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MensajesPage : ContentPage
    {
        /// <summary>
        /// Rebuilt whole by LlenarMensajes and grown by the send handler, so a reply sent while the
        /// load is still running can be lost when the load finishes.
        /// </summary>
        private List<MensajeModelo> lista = new List<MensajeModelo>();
        private Guid profesorId;
        private string nombreCompleto;
        public MensajesPage()
        {
            InitializeComponent();
            // Caching is off in both places, so the loading animation is fetched again from the
            // server each time the page is built.
            gif.Source = new UriImageSource { Uri = new Uri(BaseService.BASEADDRESS + "/images/gs_animation_white.gif"), CachingEnabled = false };
            gif.CacheType = FFImageLoading.Cache.CacheType.None;
            btnEnviar.Clicked += async (sender, e) =>
            {
                var cliente = Session.Get(Constantes.UsuarioActivoKey) as global::DTOs.Xamarin.ClienteXamDto;
                // UTC moved back three hours, e.g. 15:00 UTC becomes 12:00. The same value is
                // posted and put on the local bubble, so it sorts with the loaded ones.
                DateTime fecha = DateTime.UtcNow.AddHours(-3);
                try
                {
                    var json = Newtonsoft.Json.JsonConvert.SerializeObject(new Mensaje
                    {
                        DestinoId = profesorId,
                        OrigenId = cliente.Id,
                        Fecha = fecha,
                        Leido = false,
                        Texto = txtMensaje.Text
                    });
                    await BaseService.PostAsync("api/v1/mensaje", json);
                }
                catch (Exception ex)
                {
                    // The message is not shown as sent, and its text stays in the box to try again.
                    await DisplayAlert(Title, ex.Message, "Aceptar");
                    return;
                }
                // Leido is true so the sent message never counts as unread.
                var mensaje = new MensajeModelo { EmailFrom = cliente.NombreCompleto, EmailTo = nombreCompleto, Mensaje = txtMensaje.Text, Fecha = fecha, BackgroundColor = Color.LightBlue, TextColor = Color.White, HorizontalOptions = LayoutOptions.EndAndExpand, Leido = true };
                lista.Add(mensaje);
                // Clearing the source before assigning the new sorted sequence makes the list
                // rebuild its rows.
                ChatListView.ItemsSource = null;
                ChatListView.ItemsSource = lista.OrderBy(v => v.Fecha);
                // Scrolls to the bubble just added, which is last in lista but not necessarily
                // last in the sorted view.
                ChatListView.ScrollTo(lista[lista.Count - 1], ScrollToPosition.End, false);
                txtMensaje.Text = string.Empty;
            };
            this.BindingContext = this;
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        /// <summary>
        /// The fields must be set before loading, because the mapping falls back to nombreCompleto
        /// when a message has no Origen or Destino.
        /// </summary>
        public MensajesPage(Guid profesorId, string nombreCompleto) : this()
        {
            this.profesorId = profesorId;
            this.nombreCompleto = nombreCompleto;
            this.Title = nombreCompleto;

            // Not awaited, so the constructor returns before messages arrive; load errors surface
            // through the method's own alert.
            LlenarMensajes(this.profesorId);
        }

        /// <summary>
        /// Bubbles whose OrigenId is the client are light blue with white text on the right; all
        /// others are white with black text on the left.
        /// </summary>
        private async void LlenarMensajes(Guid profesorId)
        {
            try
            {
                IsBusy = true;
                var cliente = Session.Get(Constantes.UsuarioActivoKey) as global::DTOs.Xamarin.ClienteXamDto;
                var json = await BaseService.GetAsync("api/v1/cliente/mensajes", $"idCliente={cliente.Id}&idProfesor={profesorId}");
                var mensajes = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Mensaje>>(json);
                lista = mensajes.Select(v => new MensajeModelo
                {
                    EmailFrom = v.Origen == null ? nombreCompleto : v.Origen.NombreCompleto,
                    EmailTo = v.Destino == null ? nombreCompleto : v.Destino.NombreCompleto,
                    Mensaje = v.Texto,
                    Fecha = v.Fecha,
                    BackgroundColor = v.OrigenId.Equals(cliente.Id) ? Color.LightBlue : Color.White,
                    TextColor = v.OrigenId.Equals(cliente.Id) ? Color.White : Color.Black,
                    HorizontalOptions = v.OrigenId.Equals(cliente.Id) ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand,
                    Leido = v.Leido
                }).OrderBy(v => v.Fecha).ToList();
                ChatListView.ItemsSource = null;
                ChatListView.ItemsSource = lista;
                if (lista.Count > 0) ChatListView.ScrollTo(lista[lista.Count - 1], ScrollToPosition.End, false);
                // Other pages can subscribe to this notice, sent with this page as sender when any
                // loaded message is unread.
                if (lista.Any(v => !v.Leido)) MessagingCenter.Send(this, "MensajeNuevo");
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

        protected override bool OnBackButtonPressed()
        {
            // False leaves the default back navigation in place.
            return false;
        }
    }

    /// <summary>
    /// One chat bubble: who wrote it, its text and time, and how the row template draws it.
    /// </summary>
    public class MensajeModelo
    {
        public string EmailFrom { get; set; }
        public string EmailTo { get; set; }
        public string Mensaje { get; set; }
        public DateTime Fecha { get; set; }
        /// <summary>
        /// Day first and a 24-hour clock, so 2:05 in the afternoon shows as 14:05.
        /// </summary>
        public string FechaString { get { return Fecha.ToString("dd/MM/yyyy HH:mm"); } }
        public Color BackgroundColor { get; set; }
        public Color TextColor { get; set; }
        public LayoutOptions HorizontalOptions { get; set; }
        public bool Leido { get; set; }
    }
}
