/*
 * Loads the signed-in client and the classes for a chosen day, shows them in a list under a
 * banner, and opens a booking screen when a bookable row is tapped. LlenarDatos runs each time the
 * page appears and each time the date picker changes. It fetches the client again, rebuilds the
 * banner, and builds two lists. lista is what the list shows, and listaFiltrada is the subset the
 * client's abonos and sedes allow. The tap handler reads cliente and listaFiltrada from the most
 * recent load.
 */
using DTOs.Xamarin;
using FFImageLoading.Cache;
using Newtonsoft.Json;
using ElnoRa.App.DTOs;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ElnoRa.App
{
    public partial class TurnosPage : ContentPage
    {
        /// <summary>
        /// Replaced on each load with the server's copy of the client; it is null until the first
        /// load finishes.
        /// </summary>
        private ClienteXamDto cliente;
        /// <summary>
        /// Static handle set in the constructor, so it points to the most recently created page.
        /// </summary>
        public static TurnosPage myTurnosPage { get; set; }

        /// <summary>
        /// Display list, rebuilt from scratch on every load.
        /// </summary>
        private IList<ActividadData> lista = new List<ActividadData>();
        /// <summary>
        /// Holds the activities that have no sede; they seed listaFiltrada.
        /// </summary>
        private IList<ActividadData> listaAcceso = new List<ActividadData>();

        /// <summary>
        /// Every entry the client may book; the tap handler checks against it and it is null until
        /// a load succeeds.
        /// </summary>
        private List<ActividadData> listaFiltrada;

        /// <summary>
        /// Public so XAML bindings can reach them once BindingContext is the page itself;
        /// SelectedDate starts at the current moment and picks the day to fetch.
        /// </summary>
        public DateTime MinDate { get; set; } = new DateTime(2000, 1, 1);
        public DateTime MaxDate { get; set; } = new DateTime(2100, 12, 31);
        public DateTime SelectedDate { get; set; } = DateTime.Now;

        private bool ejecutando = false;

        public TurnosPage()
        {
            InitializeComponent();

            // Caching is turned off both on the image source and on the control.
            gif.Source = new UriImageSource()
            {
                Uri = new Uri(BaseService.BASEADDRESS + "/images/gs_animation_white.gif"),
                CachingEnabled = false,
            };
            gif.CacheType = CacheType.None;
            dtPicker.DateSelected += DtPicker_DateSelected;
            // Bindings in the XAML resolve against this page's own properties, such as
            // SelectedDate.
            BindingContext = this;
            this.Title = "Turnos y Cronograma";
            TurnosListView.ItemSelected += TurnosListView_ItemSelected;
            NavigationPage.SetBackButtonTitle(this, String.Empty);
            myTurnosPage = this;
        }
        private async void DtPicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            await LlenarDatos();
        }
        /// <summary>
        /// Reloads every time the page is shown, so the list and reservation states come fresh from
        /// the server.
        /// </summary>
        protected async override void OnAppearing()
        {
            await LlenarDatos();
        }
        private async void TurnosListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection lets the same row be tapped again; the extra event this
            // raises carries a null item, which the type check below skips.
            TurnosListView.SelectedItem = null;

            // Rows that have already started, or that have no room, do nothing when tapped.
            if (e.SelectedItem is ActividadData actividad &&
            !actividad.EstaFinalizada &&
            !actividad.ClaseSinCapacidad)
            {
                // Sede ids are compared as strings because ActividadData stores SedeId as text.
                bool acceso = cliente.Abonos.Any(a => a.Sedes.Any(s => s.Id.ToString().Equals(actividad.SedeId)));
                // The client's home sede always passes; reading SedeId.Value requires the client
                // to have a home sede set.
                if (cliente.SedeId.Value.ToString() != actividad.SedeId && !acceso)
                {
                    await DisplayAlert(Title, "No tienes acceso a esta sede", "Ok");
                    return;
                }
                else if (!listaFiltrada.Any(v => v.ClaseId.Equals(actividad.ClaseId)))
                {
                    await DisplayAlert(Title, "Esta actividad no está incluida en tu membresia", "Ok");
                    return;
                }
                else
                {
                    // The selected day goes to the booking page along with the activity.
                    await Navigation.PushModalAsync(new ReservaPage(actividad, this.SelectedDate));
                }
            }
        }

        private async void MyTap_Tapped(object sender, EventArgs e)
        {
            // Shows the legend built during the last load.
            await DisplayAlert(Title, turnosDisponiblesLeyenda, "Aceptar");
        }

        private string turnosDisponiblesLeyenda = string.Empty;
        private async Task LlenarDatos()
        {
            try
            {
                // IsBusy is reset in the finally block, whether the load succeeds or fails.
                IsBusy = true;
                // New lists on each run keep repeated loads from piling up entries.
                lista = new List<ActividadData>();
                listaAcceso = new List<ActividadData>();

                // Clearing the container first keeps the banner from being added again on every
                // reload.
                containerImage.Children.Clear();
                // Only the session user's Id is used; the full client is fetched again so abonos
                // and reservas are current.
                var usuarioActivo = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;
                var jsonCliente = await BaseService.GetAsync("api/v1/cliente/xamarin", "id=" + usuarioActivo.Id);
                cliente = JsonConvert.DeserializeObject<ClienteXamDto>(jsonCliente);
                // Single throws if no module, or more than one module, contains "Turnos"; the
                // catch below then shows the message and leaves the old list in place.
                var modulo = cliente.Modulos.Single(v => v.Nombre.Contains("Turnos"));

                var imagenTurnos = new UriImageSource()
                {
                    Uri = new Uri(BaseService.BASEADDRESS + "/images/turnos.png"),
                    CachingEnabled = false
                };

                var stack = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 300,
                    ClassId = modulo.Nombre,
                    Padding = 0,
                    Spacing = 0
                };

                var absoluteLayout = new AbsoluteLayout();
                // The rectangle (.5, .5, 1, 1) with all-proportional flags centres the image and
                // stretches it over the whole layout.
                absoluteLayout.Children.Add(new Image()
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 300,
                    Source = imagenTurnos,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions= LayoutOptions.FillAndExpand,
                }, new Rectangle(.5, .5, 1, 1), AbsoluteLayoutFlags.All);
                absoluteLayout.Children.Add(new Label()
                {
                    Text = "Turnos y Cronograma",
                    TextColor = Color.White,
                    FontSize = 24,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                }, new Rectangle(.5, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);

                // Breaks the legend into lines, e.g. "Turnos Disponibles: Yoga 3, Pilates 2"
                // becomes "Turnos Disponibles:\n Yoga 3\n Pilates 2".
                turnosDisponiblesLeyenda = cliente.TurnosDisponiblesLeyenda.Replace("Turnos Disponibles:", "Turnos Disponibles:\n").Replace(",", "\n");

                var tapTurnosDisponibles = new Label()
                {
                    Text = "Ver Turnos Disponibles",
                    TextColor = (Color)Application.Current.Resources["Primary"],
                    FontSize = 20,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                };
                var myTap = new TapGestureRecognizer();
                myTap.Tapped += MyTap_Tapped;
                tapTurnosDisponibles.GestureRecognizers.Add(myTap);
                // A y-position of .7 places the link below the title, which sits at .5.
                absoluteLayout.Children.Add(tapTurnosDisponibles, new Rectangle(.5, .7, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);
                stack.Children.Add(absoluteLayout);

                containerImage.Spacing = 0;
                containerImage.Padding = 0;
                containerImage.Children.Add(stack);

                // The date goes as yyyyMMdd: four-digit year, then two-digit month and day, with
                // no separators.
                var jsonClases = await BaseService.GetAsync("api/v1/clase", "fecha=" + SelectedDate.ToString("yyyyMMdd"));
                var clases = JsonConvert.DeserializeObject<List<ClaseDto>>(jsonClases);
                //actividades que no se dan en ninguna SEDE
                foreach (var abono in cliente.Abonos)
                {
                    // Only abonos that are not packs, and only their activities with Tipo 0 and no
                    // FechaBaja, add the fixed-hours rows.
                    if (!abono.EsPack)
                    {
                        foreach (var a in abono.Actividades.Where(v => v.Tipo == 0 && v.FechaBaja == null))
                        {
                            // Professor shows "Varios" for two or more, the name for exactly one,
                            // and a placeholder for none; these rows set no Fecha.
                            lista.Add(new ActividadData()
                            {
                                ClaseId = string.Empty,
                                Nombre = a.Nombre,
                                Datos = "",
                                Horario = "08:00hs a 22:00hs",
                                Profesor = a.Profesores.Any() ? a.Profesores.Count > 1 ? "Varios" : a.Profesores.First().NombreCompleto : "Sin Profesor Asignado",
                                Estado = "CLASE SIN TURNO",
                            });
                            // A second instance goes into listaAcceso so the display list and the
                            // access list hold separate objects.
                            listaAcceso.Add(new ActividadData()
                            {
                                ClaseId = string.Empty,
                                Nombre = a.Nombre,
                                Datos = "",
                                Horario = "08:00hs a 22:00hs",
                                Profesor = a.Profesores.Any() ? a.Profesores.Count > 1 ? "Varios" : a.Profesores.First().NombreCompleto : "Sin Profesor Asignado",
                                Estado = "CLASE SIN TURNO",
                            });
                        }
                    }
                }
                // Starts with the home sede, then adds every sede of every abono; duplicates do no
                // harm because the list is only used with Any.
                List<SedeXamDto> listaSedes = new List<SedeXamDto>();
                listaSedes.Add(new SedeXamDto() { Id = cliente.SedeId.Value });
                foreach (var abono in cliente.Abonos)
                {
                    foreach (var sedes in abono.Sedes)
                    {
                        listaSedes.Add(sedes);
                    }
                }
                //actividades que se dan en alguna sede
                var clasesDelDia = clases.Where(v => (v.Actividad.FechaBaja == null)).Select((ClaseDto x) => new ActividadData()
                {
                    ClaseId = x.Id.ToString(),
                    Nombre = x.Actividad.Nombre,
                    Datos = "Sede: " + x.Sede.Nombre + " - Sala: " + x.Sala.Nombre,
                    Horario = x.Fecha.ToString("HH:mm") + " hs a " + x.Fecha.AddMinutes(x.Duracion).ToString("HH:mm") + "hs",
                    Profesor = x.Profesor.NombreCompleto,
                    Estado = cliente.Reservas.Any(v => v.ClaseId.Equals(x.Id)) ? "RESERVADO" : "RESERVAR",
                    ReservaId = cliente.Reservas.Any(v => v.ClaseId.Equals(x.Id)) ? cliente.Reservas.Single(v => v.ClaseId.Equals(x.Id)).
                            Id.ToString() : string.Empty,
                    Lugar = x.Sede.Nombre + ", " + x.Sala.Nombre,
                    EstaFinalizada = x.Fecha < DateTime.Now,
                    Capacidad = x.Capacidad,
                    TiempoMaximoCancelacion = x.MinutosCancelacion == null ? 0 : x.MinutosCancelacion.Value,
                    CntReservas = x.CantidadOcupada,
                    Fecha = x.Fecha,
                    SedeId = x.SedeId.ToString()
                }).ToList();

                // Merges the fixed-hours rows with the day's classes, ordered by Fecha.
                lista = lista.Union(clasesDelDia).OrderBy(v => v.Fecha).ToList();

                // Uses the same mapping, but keeps only classes held in a sede from listaSedes
                // whose activity belongs to at least one of the client's abonos.
                var unidadesDisponibles = clases.Where(v => (v.Actividad.FechaBaja == null)
                && listaSedes.Any(x => x.Id == v.SedeId)
                && cliente.Abonos.Any(a => a.Actividades.Any(ac => ac.Id == v.ActividadId))).Select((ClaseDto x) => new ActividadData()
                {
                    ClaseId = x.Id.ToString(),
                    Nombre = x.Actividad.Nombre,
                    Datos = "Sede: " + x.Sede.Nombre + " - Sala: " + x.Sala.Nombre,
                    Horario = x.Fecha.ToString("HH:mm") + " hs a " + x.Fecha.AddMinutes(x.Duracion).ToString("HH:mm") + "hs",
                    Profesor = x.Profesor.NombreCompleto,
                    Estado = cliente.Reservas.Any(v => v.ClaseId.Equals(x.Id)) ? "RESERVADO" : "RESERVAR",
                    ReservaId = cliente.Reservas.Any(v => v.ClaseId.Equals(x.Id)) ? cliente.Reservas.Single(v => v.ClaseId.Equals(x.Id)).
                    Id.ToString() : string.Empty,
                    Lugar = x.Sede.Nombre + ", " + x.Sala.Nombre,
                    EstaFinalizada = x.Fecha < DateTime.Now,
                    Capacidad = x.Capacidad,
                    TiempoMaximoCancelacion = x.MinutosCancelacion == null ? 0 : x.MinutosCancelacion.Value,
                    CntReservas = x.CantidadOcupada,
                    Fecha = x.Fecha,
                    SedeId = x.SedeId.ToString()
                }).ToList();

                // The tap handler's access check depends on this list.
                listaFiltrada = listaAcceso.Union(unidadesDisponibles).OrderBy(v => v.Fecha).ToList();
                // Setting the source to null first makes the ListView drop the old items before it
                // binds the new list.
                TurnosListView.ItemsSource = null;
                TurnosListView.ItemsSource = lista;
            }
            catch (Exception ex)
            {
                // Any failure during the load, such as a network or parse error, shows up as an
                // alert. ItemsSource is not reassigned, so the previous rows stay visible.
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                IsBusy = false;
            }


        }
    }
}
