/*
 * Shows the signed-in client's card. On construction it fetches the client record by the session
 * user's id, fills in the name, document, status and photo, and builds one list row per plan that
 * has a payment with a due date. Selecting a row pops up that plan's activity names, and a button
 * and a tappable label open the bookings and payment-history pages modally. The handlers are wired
 * before the load starts, so they are in place while the data is still arriving.
 */
using DTOs.Xamarin;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarnetPage : ContentPage
    {
        public CarnetPage()
        {
            InitializeComponent();

            abonosListView.ItemSelected += ListView_ItemSelected;

            misReservasButton.Clicked += async (s, e) => await Navigation.PushModalAsync(new MisTurnosPage());

            var tap =new TapGestureRecognizer();
            tap.Tapped +=async (s, e) => await Navigation.PushModalAsync(new HistorialPagosPage());
            lblHistorialPagos.GestureRecognizers.Add(tap);
            

            LlenarDatos();
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A null selection is skipped by the check below. The alert shows a header line and
            // then one activity name per line, titled with the page Title.
            var item = ((ListView)sender).SelectedItem as AbonoCarnet;

            if (item != null)
            {
                var builder = new StringBuilder();

                builder.AppendLine("Actividades");

                foreach (var act in item.Actividades)
                {
                    builder.AppendLine(act.Nombre);
                }

                await DisplayAlert(Title, builder.ToString(), "Aceptar");
            }
        }

        /// <summary>
        /// Async void so the constructor can start the load without waiting; a failure is shown
        /// as an alert.
        /// </summary>
        async void LlenarDatos()
        {
            try
            {
                //get client from endpoint

                var usuario = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;
                // The user id goes into the query string. If no user is in the session, reading
                // its Id throws here and the catch below reports it.
                var response = await BaseService.GetAsync("api/v1/cliente/xamarin", "id=" + usuario.Id);

                var client = Newtonsoft.Json.JsonConvert.DeserializeObject<ClienteXamDto>(response);

                lblFullName.Text = client.NombreCompleto;
                lblDocumento.Text = "DNI " + client.NroDocumento.ToString();
                lblEstado.Text = client.Estado;
                // Only the exact text "Habilitado" gives green; any other status, including one
                // with different casing, is red.
                lblEstado.TextColor = client.Estado == "Habilitado" ? Color.Green : Color.Red;

                if (!string.IsNullOrWhiteSpace(client.Foto))
                {
                    // The base64 payload is taken from the text after the first comma, so
                    // "data:image/png;base64,AAAA" gives "AAAA". A photo string without a comma
                    // throws, and the catch reports it.
                    imgAvatar.Source = ImageHelper.ImageFromBase64(client.Foto.Split(',')[1]);
                }

                var lista = new List<AbonoCarnet>();

                foreach (var item in client.Abonos)
                {
                    // The newest payment with a due date for each subscription decides its expiry;
                    // subscriptions with no such payment are left off the list.
                    var pagoFinal = client.Pagos.Where(v=> v.AbonoId == item.Id && v.ProximoVencimiento.HasValue).OrderByDescending(v => v.FechaPago).FirstOrDefault();

                    if (pagoFinal != null)
                    {
                        // The colour is green only when the due moment is strictly later than now;
                        // a due date already reached shows red.
                        lista.Add(new AbonoCarnet
                        {
                            Nombre = item.Nombre + " (+)",
                            Vencimiento = "Vence el " + pagoFinal.ProximoVencimiento.Value.ToString("dd/MM/yyyy"),
                            VencColor = pagoFinal.ProximoVencimiento.Value > DateTime.Now ? Color.Green: Color.Red,
                            Actividades = item.Actividades
                        });
                    }                
                }

                // The rows are assigned once, after the loop, replacing any previous source.
                abonosListView.ItemsSource = lista;
            }
            catch (Exception ex)
            {
                // Any failure from the fetch through the list build ends here, leaving whatever
                // labels were already set.
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
        }
    }

    /// <summary>
    /// A plan row of the carnet: its expiry text and colour, and the activities the plan covers.
    /// </summary>
    public class AbonoCarnet
    {
        public string Nombre { get; set; }
        public string Vencimiento { get; set; }
        public Color VencColor { get; set; }
        public IList<ActividadXamDto> Actividades { get; set; }
    }
}
