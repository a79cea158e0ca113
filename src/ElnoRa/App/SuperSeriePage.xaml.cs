/*
 * Shows the exercises of one super-series for a given weekday and opens a video page for the one
 * the user taps. The constructor sets up a non-cached animated image from the service address,
 * stores the exercise list and super-series number, wires the list selection and the iOS-only back
 * button, then starts loading. LlenarDatos wraps LlenarEjercicios with the busy flag and an error
 * alert. LlenarEjercicios filters the stored exercises by super-series, weekday flag and a
 * non-blank link, and turns each match into an EjercicioData row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuperSeriePage : ContentPage
    {
        /// <summary>
        /// Full exercise list from the caller, kept as given and filtered again on each load.
        /// </summary>
        IList<global::DTOs.Xamarin.EjercicioXamDto> ejercicios;
        /// <summary>
        /// Compared with each exercise's nullable SuperSerie, so exercises whose SuperSerie is null
        /// never match.
        /// </summary>
        int superSerie;
        public SuperSeriePage(int superSerie, IList<global::DTOs.Xamarin.EjercicioXamDto> ejercicios, DayOfWeek dia)
        {
            InitializeComponent();
            // Caching is turned off on both the source and the control, so the animation is
            // fetched again each time the page is built.
            gif.Source = new UriImageSource
            {
                Uri = new Uri(Services.BaseService.BASEADDRESS + $"/images/gs_animation_white.gif"),
                CachingEnabled = false,
            };
            gif.CacheType = FFImageLoading.Cache.CacheType.None;
            // Bindings on this page resolve against the page itself, for example its IsBusy and
            // Title.
            BindingContext = this;
            listView.ItemSelected += ListView_ItemSelected;
            this.ejercicios = ejercicios;
            this.superSerie = superSerie;
            // The button shows only on iOS, and it pops the modal stack, so this page must have
            // been pushed modally.
            VolverButton.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);
            VolverButton.Clicked += async (sender, e) =>
            {
                await Navigation.PopModalAsync();
            };
            // LlenarDatos is async void, so the constructor returns before the list is filled. The
            // two fields above must be set before this call because the query reads them.
            LlenarDatos(dia);
            // Pages pushed on top of this one show an empty back-button title.
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }
        async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // This is null when the selection was cleared or when the item is not an
            // EjercicioData.
            var item = (sender as ListView).SelectedItem as EjercicioData;
            if (item != null)
            {
                var id = item.EjercicioId.ToString();
                (sender as ListView).SelectedItem = null;

                // VideoPage receives the exercise id as a string. For example, id 17 is passed as
                // "17".
                await Navigation.PushModalAsync(new VideoPage(id));
            }
        }
        /// <summary>
        /// Because this method is async void, every exception is caught here, and IsBusy is reset
        /// in finally whether loading succeeds or fails.
        /// </summary>
        async void LlenarDatos(DayOfWeek dia)
        {
            try
            {
                IsBusy = true;
                await LlenarEjercicios(dia);
            }
            catch (Exception ex)
            {
                // The alert uses the page title as its heading and the exception text as its
                // message.
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                IsBusy = false;
            }
        }
        async System.Threading.Tasks.Task LlenarEjercicios(DayOfWeek dia)
        {
            // The list is cleared first, so if a query throws (for example, new Uri on a malformed
            // link), the list stays empty and LlenarDatos shows the alert.
            listView.ItemsSource = null;
            // The seven branches run the same pipeline and differ only in the weekday flag. With
            // superSerie 2 on a Monday, an exercise with SuperSerie 2, Lunes true and a non-blank
            // link becomes a row such as "Series: 4". Exercises with a blank link are dropped
            // before new Uri runs. ToList builds the rows once, which also creates each image
            // source once.
            if (dia == DayOfWeek.Monday)
            {
                listView.ItemsSource = ejercicios.Where(v => v.SuperSerie == superSerie)
                        .Where(v => v.Lunes)
                        .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link))
                        .Select(v => new EjercicioData
                        {
                            EjercicioId = v.Ejercicio.Id,
                            Nombre = v.EjercicioNombre,
                            Series = $"Series: {v.SeriesCount}",
                            Repeticiones = $"Repeticiones: {v.RepeticionesCount}",
                            SuperSerie = v.SuperSerie.GetValueOrDefault(),
                            Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link))
                        }).ToList();
            }
            // Tuesday uses the Martes flag.
            if (dia == DayOfWeek.Tuesday)
            {
                listView.ItemsSource = ejercicios.Where(v => v.SuperSerie == superSerie)
                    .Where(v => v.Martes)
                    .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link))
                    .Select(v => new EjercicioData
                    {
                        EjercicioId = v.Ejercicio.Id,
                        Nombre = v.EjercicioNombre,
                        Series = $"Series: {v.SeriesCount}",
                        Repeticiones = $"Repeticiones: {v.RepeticionesCount}",
                        SuperSerie = v.SuperSerie.GetValueOrDefault(),
                        Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link))
                    }).ToList();
            }
            // Wednesday uses the Miercoles flag.
            if (dia == DayOfWeek.Wednesday)
            {
                listView.ItemsSource = ejercicios.Where(v => v.SuperSerie == superSerie)
                    .Where(v => v.Miercoles)
                    .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link))
                    .Select(v => new EjercicioData
                    {
                        EjercicioId = v.Ejercicio.Id,
                        Nombre = v.EjercicioNombre,
                        Series = $"Series: {v.SeriesCount}",
                        Repeticiones = $"Repeticiones: {v.RepeticionesCount}",
                        SuperSerie = v.SuperSerie.GetValueOrDefault(),
                        Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link))
                    }).ToList();
            }
            // Thursday uses the Jueves flag.
            if (dia == DayOfWeek.Thursday)
            {
                listView.ItemsSource = ejercicios.Where(v => v.SuperSerie == superSerie)
                        .Where(v => v.Jueves)
                        .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link))
                        .Select(v => new EjercicioData
                        {
                            EjercicioId = v.Ejercicio.Id,
                            Nombre = v.EjercicioNombre,
                            Series = $"Series: {v.SeriesCount}",
                            Repeticiones = $"Repeticiones: {v.RepeticionesCount}",
                            SuperSerie = v.SuperSerie.GetValueOrDefault(),
                            Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link))
                        }).ToList();

            }
            // Friday uses the Viernes flag.
            if (dia == DayOfWeek.Friday)
            {
                listView.ItemsSource = ejercicios.Where(v => v.SuperSerie == superSerie)
                        .Where(v => v.Viernes)
                        .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link))
                        .Select(v => new EjercicioData
                        {
                            EjercicioId = v.Ejercicio.Id,
                            Nombre = v.EjercicioNombre,
                            Series = $"Series: {v.SeriesCount}",
                            Repeticiones = $"Repeticiones: {v.RepeticionesCount}",
                            SuperSerie = v.SuperSerie.GetValueOrDefault(),
                            Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link))
                        }).ToList();
            }
            // Saturday uses the Sabado flag.
            if (dia == DayOfWeek.Saturday)
            {
                listView.ItemsSource = ejercicios.Where(v => v.SuperSerie == superSerie)
                        .Where(v => v.Sabado)
                        .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link))
                        .Select(v => new EjercicioData
                        {
                            EjercicioId = v.Ejercicio.Id,
                            Nombre = v.EjercicioNombre,
                            Series = $"Series: {v.SeriesCount}",
                            Repeticiones = $"Repeticiones: {v.RepeticionesCount}",
                            SuperSerie = v.SuperSerie.GetValueOrDefault(),
                            Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link))
                        }).ToList();
            }
            // Sunday uses the Domingo flag. Each of the seven DayOfWeek values has exactly one
            // branch, so exactly one assignment runs for any defined day.
            if (dia == DayOfWeek.Sunday)
            {
                listView.ItemsSource = ejercicios.Where(v => v.SuperSerie == superSerie)
                        .Where(v => v.Domingo)
                        .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link))
                        .Select(v => new EjercicioData
                        {
                            EjercicioId = v.Ejercicio.Id,
                            Nombre = v.EjercicioNombre,
                            Series = $"Series: {v.SeriesCount}",
                            Repeticiones = $"Repeticiones: {v.RepeticionesCount}",
                            SuperSerie = v.SuperSerie.GetValueOrDefault(),
                            Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link))
                        }).ToList();
            }
        }

    }
}
