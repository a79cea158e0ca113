/*
 * Shows one routine's exercises for a chosen weekday, using a server-loaded header image and a
 * list whose rows open detail pages. The constructor picks one of two paths from the routine's
 * client id. With a non-empty id it shows the day toolbar, highlights today's label, wires the day
 * taps and loads today's list through LlenarDatos. With an empty id it builds the same header
 * inline and loads Monday, with the toolbar hidden. LlenarEjercicios filters the routine by the
 * day's flag, turns single exercises into rows, collapses each super-series group into one row,
 * and records the day in diaProceso for ListView_ItemSelected to pass on.
 */
using DTOs.Xamarin;
using Newtonsoft.Json;
using ElnoRa.App.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeportPage : ContentPage
    {
        /// <summary>
        /// Routine given to the constructor; LlenarEjercicios, MyTap_Tapped and
        /// ListView_ItemSelected all read it, and its Ejercicios list is handed whole to
        /// SuperSeriePage.
        /// </summary>
        RutinaXamDto rutina;

        /// <summary>
        /// Day last passed to LlenarEjercicios, which sets it even when rutina is null;
        /// ListView_ItemSelected forwards it to SuperSeriePage.
        /// </summary>
        DayOfWeek diaProceso;

        public DeportPage(RutinaXamDto rutina)
        {
            InitializeComponent();

            // Caching is turned off here in the Forms source and again below in the FFImageLoading
            // cache, so the animation is fetched from BASEADDRESS each time the page is built.
            gif.Source = new UriImageSource
            {
                Uri = new Uri(BaseService.BASEADDRESS + "/images/gs_animation_white.gif"),
                CachingEnabled = false
            };

            gif.CacheType = FFImageLoading.Cache.CacheType.None;

            // Bindings declared in the XAML resolve against the page object itself.
            this.BindingContext = this;
            // Wired before any rows exist; the handler ignores the null selection it receives when
            // it clears SelectedItem itself.
            listView.ItemSelected += ListView_ItemSelected;
            this.rutina = rutina;

            // ClienteId must have a value, since .Value on an empty nullable throws; the same
            // Guid.Empty test picks the branch below, so the toolbar shows only on the path that
            // also wires the day taps.
            dayToolbar.IsVisible = !rutina.ClienteId.Value.Equals(Guid.Empty);

            if (!rutina.ClienteId.Value.Equals(Guid.Empty))
            {
                // Order matters: today's label is highlighted first, then taps are attached, then
                // LlenarDatos builds the header and today's list.
                SetearDia();
                SetearClick();
                // LlenarDatos is async void, but LlenarEjercicios contains no await, so its Task
                // is already finished when returned and the whole method runs before the
                // constructor continues.
                LlenarDatos();
            }
            else
            {
                // This branch repeats the header that LlenarDatos builds, but it has no day
                // toolbar, so the list cannot be switched away from Monday.
                var imageSource = new UriImageSource
                {
                    Uri = new Uri(BaseService.BASEADDRESS + "/images/entrenamiento.png"),
                    CachingEnabled = false
                };

                // The fixed 300 height gives the image and its overlaid labels a stable band above
                // the list.
                var stack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 300,
                    ClassId = "Entrenamiento",
                    Padding = 0,
                    Spacing = 0
                };

                AbsoluteLayout absoluto = new AbsoluteLayout();

                // Rectangle (0.5, 0.5, 1, 1) with AbsoluteLayoutFlags.All means centred and at
                // 100% of the layout's width and height, so the image covers the whole band.
                absoluto.Children.Add(new Xamarin.Forms.Image
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 300,
                    Aspect = Aspect.AspectFill,
                    Source = imageSource
                }, new Rectangle(0.5, 0.5, 1, 1), AbsoluteLayoutFlags.All);

                // Only the position is proportional here, so the title keeps its natural size and
                // is centred at the middle of the image.
                absoluto.Children.Add(new Label
                {
                    Text = "PLAN DE ENTRENAMIENTO",
                    TextColor = Color.White,
                    FontSize = 24,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center
                }, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);


                stack.Children.Add(absoluto);

                // The "Primary" resource must exist in the application resources; the indexer and
                // cast fail otherwise.
                var verObservaciones = new Label
                {
                    Text = "Ver Observaciones",
                    TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary"],
                    FontSize = 20,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                };

                // Tapping this label shows the routine's observations through MyTap_Tapped.
                TapGestureRecognizer tap = new TapGestureRecognizer();
                tap.Tapped += MyTap_Tapped;
                verObservaciones.GestureRecognizers.Add(tap);

                // A vertical proportion of 0.7 places this label below the title, which sits at
                // 0.5.
                absoluto.Children.Add(verObservaciones, new Rectangle(0.5, 0.7, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);

                stack.Children.Add(absoluto);

                // The Task is not awaited and there is no try here, so an exception thrown while
                // building rows, such as new Uri on an unparsable link, stays inside that Task and
                // no alert appears.
                LlenarEjercicios(DayOfWeek.Monday).ConfigureAwait(false);

                // The header goes into the XAML container with zero spacing and padding, so it
                // sits flush against the edges.
                container.Spacing = 0;
                container.Padding = 0;
                container.Children.Add(stack);
            }
            // An empty string sets the back-button title on the page that follows this one in the
            // stack.
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        /// <summary>
        /// A single recognizer instance is shared by all seven labels; Dia_Tapped tells them apart
        /// through sender. The constructor calls this once, and a second call would attach the
        /// handler twice.
        /// </summary>
        private void SetearClick()
        {
            TapGestureRecognizer gestureDay = new TapGestureRecognizer();
            gestureDay.Tapped += Dia_Tapped;
            labelLU.GestureRecognizers.Add(gestureDay);
            labelMA.GestureRecognizers.Add(gestureDay);
            labelMI.GestureRecognizers.Add(gestureDay);
            labelJU.GestureRecognizers.Add(gestureDay);
            labelVI.GestureRecognizers.Add(gestureDay);
            labelSA.GestureRecognizers.Add(gestureDay);
            labelDO.GestureRecognizers.Add(gestureDay);
        }

        /// <summary>
        /// Recolours the labels so that only the tapped one is highlighted, then loads that day's
        /// list. The two-letter text is trimmed before matching, so "MI " selects Wednesday. Text
        /// matching none of the seven codes keeps the new highlight but leaves the list unchanged.
        /// </summary>
        async void Dia_Tapped(object sender, EventArgs e)
        {
            try
            {
                IsBusy = true;

                // The cast holds because the recognizer is only attached to labels in SetearClick.
                Label dia = (Label)sender;


                // Every label is reset first, so the previously highlighted day loses its colour
                // whatever it was.
                labelLU.TextColor = Color.White;
                labelMA.TextColor = Color.White;
                labelMI.TextColor = Color.White;
                labelJU.TextColor = Color.White;
                labelVI.TextColor = Color.White;
                labelSA.TextColor = Color.White;
                labelDO.TextColor = Color.White;

                dia.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary"];

                if (dia.Text.Trim().Equals("LU"))
                {
                    await LlenarEjercicios(DayOfWeek.Monday);
                }
                else if (dia.Text.Trim().Equals("MA"))
                {
                    await LlenarEjercicios(DayOfWeek.Tuesday);
                }
                else if (dia.Text.Trim().Equals("MI"))
                {
                    await LlenarEjercicios(DayOfWeek.Wednesday);
                }
                else if (dia.Text.Trim().Equals("JU"))
                {
                    await LlenarEjercicios(DayOfWeek.Thursday);
                }
                else if (dia.Text.Trim().Equals("VI"))
                {
                    await LlenarEjercicios(DayOfWeek.Friday);
                }
                else if (dia.Text.Trim().Equals("SA"))
                {
                    await LlenarEjercicios(DayOfWeek.Saturday);
                }
                else if (dia.Text.Trim().Equals("DO"))
                {
                    await LlenarEjercicios(DayOfWeek.Sunday);
                }

            }
            catch (Exception ex)
            {
                // A failure while building rows is shown as an alert titled with the page Title,
                // and the list stays cleared because LlenarEjercicios empties it first.
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                // IsBusy is cleared on every path, including after an alert.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Highlights the label for the current local weekday with the "Primary" colour and sets
        /// the other six to white. DateTime.Now is read again in each test, and each branch sets
        /// all seven labels, so the result does not depend on what the labels showed before.
        /// </summary>
        private void SetearDia()
        {
            if (DateTime.Now.DayOfWeek == DayOfWeek.Monday)
            {
                labelLU.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary"];
                labelMA.TextColor = Color.White;
                labelMI.TextColor = Color.White;
                labelJU.TextColor = Color.White;
                labelVI.TextColor = Color.White;
                labelSA.TextColor = Color.White;
                labelDO.TextColor = Color.White;
            }
            if (DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
            {
                labelLU.TextColor = Color.White;
                labelMA.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary"];
                labelMI.TextColor = Color.White;
                labelJU.TextColor = Color.White;
                labelVI.TextColor = Color.White;
                labelSA.TextColor = Color.White;
                labelDO.TextColor = Color.White;
            }
            if (DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
            {
                labelLU.TextColor = Color.White;
                labelMA.TextColor = Color.White;
                labelMI.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary"];
                labelJU.TextColor = Color.White;
                labelVI.TextColor = Color.White;
                labelSA.TextColor = Color.White;
                labelDO.TextColor = Color.White;
            }
            if (DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
            {
                labelLU.TextColor = Color.White;
                labelMA.TextColor = Color.White;
                labelMI.TextColor = Color.White;
                labelJU.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary"];
                labelVI.TextColor = Color.White;
                labelSA.TextColor = Color.White;
                labelDO.TextColor = Color.White;
            }
            if (DateTime.Now.DayOfWeek == DayOfWeek.Friday)
            {
                labelLU.TextColor = Color.White;
                labelMA.TextColor = Color.White;
                labelMI.TextColor = Color.White;
                labelJU.TextColor = Color.White;
                labelVI.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary"];
                labelSA.TextColor = Color.White;
                labelDO.TextColor = Color.White;
            }
            if (DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
            {
                labelLU.TextColor = Color.White;
                labelMA.TextColor = Color.White;
                labelMI.TextColor = Color.White;
                labelJU.TextColor = Color.White;
                labelVI.TextColor = Color.White;
                labelSA.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary"];
                labelDO.TextColor = Color.White;
            }
            if (DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
            {
                labelLU.TextColor = Color.White;
                labelMA.TextColor = Color.White;
                labelMI.TextColor = Color.White;
                labelJU.TextColor = Color.White;
                labelVI.TextColor = Color.White;
                labelSA.TextColor = Color.White;
                labelDO.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary"];
            }
        }

        /// <summary>
        /// Opens the detail page for the row the user chose.
        /// </summary>
        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The row is taken from the ListView's SelectedItem rather than the event args; the as
            // cast yields null for anything that is not an EjercicioData.
            EjercicioData item = ((ListView)sender).SelectedItem as EjercicioData;

            if (item != null)
            {
                // Clearing SelectedItem before navigating lets the same row be chosen again later.
                // The clearing raises this event once more with a null selection, which the null
                // check skips.
                if (item.EsSuperSerie)
                {
                    ((ListView)sender).SelectedItem = null;

                    // Super-series rows hold only the group number, so the page gets that key, the
                    // full unfiltered exercise list and the day last loaded.
                    await Navigation.PushModalAsync(new SuperSeriePage(item.SuperSerie, rutina.Ejercicios, diaProceso));
                }
                else
                {
                    ((ListView)sender).SelectedItem = null;

                    // Single-exercise rows already carry their link, series and repetitions, so
                    // the row itself is passed.
                    await Navigation.PushModalAsync(new DeportEjercicioPage(item));
                }
            }
        }

        /// <summary>
        /// Builds the same header as the constructor's else branch, loads the list for the current
        /// local weekday, and then adds the header to the container. Because the load is awaited
        /// inside try, a failure is shown as an alert and IsBusy is cleared in finally.
        /// </summary>
        private async void LlenarDatos()
        {
            try
            {
                IsBusy = true;

                var imageSource = new UriImageSource
                {
                    Uri = new Uri(BaseService.BASEADDRESS + "/images/entrenamiento.png"),
                    CachingEnabled = false
                };

                var stack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 300,
                    ClassId = "Entrenamiento",
                    Padding = 0,
                    Spacing = 0
                };

                AbsoluteLayout absoluto = new AbsoluteLayout();

                absoluto.Children.Add(new Xamarin.Forms.Image
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 300,
                    Aspect = Aspect.AspectFill,
                    Source = imageSource
                }, new Rectangle(0.5, 0.5, 1, 1), AbsoluteLayoutFlags.All);

                var textFila = new Label
                {
                    Text = "PLAN DE ENTRENAMIENTO",
                    TextColor = Color.White,
                    FontSize = 24,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center
                };

                absoluto.Children.Add(textFila, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);


                stack.Children.Add(absoluto);

                var verObservaciones = new Label
                {
                    Text = "Ver Observaciones",
                    TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary"],
                    FontSize = 20,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                };

                TapGestureRecognizer tap = new TapGestureRecognizer();
                tap.Tapped += MyTap_Tapped;
                verObservaciones.GestureRecognizers.Add(tap);

                absoluto.Children.Add(verObservaciones, new Rectangle(0.5, 0.7, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);

                stack.Children.Add(absoluto);

                // The list is filled before the header is attached, so if this throws, the header
                // is never added.
                await LlenarEjercicios(DateTime.Now.DayOfWeek);

                container.Spacing = 0;
                container.Padding = 0;
                container.Children.Add(stack);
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

        /// <summary>
        /// Shows the routine's observations in an alert titled with its name; a null, empty or
        /// whitespace-only Observaciones shows nothing.
        /// </summary>
        private async void MyTap_Tapped(object sender, EventArgs e)
        {
            if (rutina != null)
            {
                if (!string.IsNullOrWhiteSpace(rutina.Observaciones))
                {
                    await DisplayAlert(rutina.Nombre, rutina.Observaciones, "Aceptar");
                }
            }
        }

        /// <summary>
        /// Fills listView for one weekday. For Monday, if entries 1 and 3 are single exercises and
        /// entries with Orden 2 and 4 share SuperSerie 3, the rows become single 1, one "Super
        /// Serie" row with Orden min(2,4) = 2, then single 3. Only the day flag differs among the
        /// seven blocks.
        /// </summary>
        private async Task LlenarEjercicios(DayOfWeek dia)
        {
            // Recorded before the null check, so diaProceso follows the requested day even when
            // nothing is loaded.
            diaProceso = dia;

            if (rutina == null)
            {
                return;
            }

            // Cleared first, so a null Ejercicios list, or an exception part way through, leaves
            // an empty list rather than the previous day's rows.
            listView.ItemsSource = null;

            if (rutina.Ejercicios != null)
            {
                // These are separate if statements, not else-if, but dia has one value, so at most
                // one block runs.
                if (dia == DayOfWeek.Monday)
                {
                    // Rows with SuperSerie 0, or none, are single exercises. Entries whose exercise
                    // has no link are left out on every day. new Uri throws on a link it cannot
                    // parse, and that exception reaches the caller's catch, which shows it as an
                    // alert.
                    listView.ItemsSource = rutina.Ejercicios.Where(v => (v.SuperSerie ?? 0) == 0 && v.Lunes && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).Select(v =>
                    {
                        // Series and Repeticiones pair a label with a count; a label "Series" with
                        // a count of 4 becomes "Series: 4".
                        return new EjercicioData
                        {
                            EjercicioId = v.Ejercicio.Id,
                            Nombre = v.EjercicioNombre,
                            Series = $"{v.SeriesLabel}: {v.SeriesCount}",
                            Repeticiones = $"{v.RepeticionesLabel}: {v.RepeticionesCount}",
                            SuperSerie = v.SuperSerie ?? 0,
                            Link = new UriImageSource
                            {
                                Uri = new Uri(v.Ejercicio.Link),
                                CachingEnabled = false
                            },
                            LinkString = v.Ejercicio.Link,
                            SeriesList = v.Series,
                            Orden = v.Orden
                        };
                    })
                    .Union(rutina.Ejercicios.Where(v => (v.SuperSerie ?? 0) != 0 && v.Lunes && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).GroupBy(v => v.SuperSerie).Select(v =>
                    {
                        // One row per super-series group. It has no EjercicioId, Series or
                        // Repeticiones, and the local superserie.png image stands for the group.
                        // Its Orden is the group's smallest, so it sorts where the group's first
                        // member would.
                        return new EjercicioData
                        {
                            Nombre = "Super Serie",
                            SuperSerie = v.Key ?? 0,
                            Link = ImageSource.FromFile("superserie.png"),
                            Orden = v.Min(b => b.Orden)
                        };
                    })).OrderBy(v => v.Orden).ToList();
                }
                // Tuesday: same query as Monday, using the Martes flag to select entries.
                if (dia == DayOfWeek.Tuesday)
                {
                    // The group key is never null or zero in the second set, because its filter
                    // keeps only a non-zero SuperSerie; the ?? 0 on the key is never reached.
                    listView.ItemsSource = rutina.Ejercicios.Where(v => (v.SuperSerie ?? 0) == 0 && v.Martes && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).Select(v =>
                    {
                        return new EjercicioData
                        {
                            EjercicioId = v.Ejercicio.Id,
                            Nombre = v.EjercicioNombre,
                            Series = $"{v.SeriesLabel}: {v.SeriesCount}",
                            Repeticiones = $"{v.RepeticionesLabel}: {v.RepeticionesCount}",
                            SuperSerie = v.SuperSerie ?? 0,
                            Link = new UriImageSource
                            {
                                Uri = new Uri(v.Ejercicio.Link),
                                CachingEnabled = false
                            },
                            LinkString = v.Ejercicio.Link,
                            SeriesList = v.Series,
                            Orden = v.Orden
                        };
                    })
                    .Union(rutina.Ejercicios.Where(v => (v.SuperSerie ?? 0) != 0 && v.Martes && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).GroupBy(v => v.SuperSerie).Select(v =>
                    {
                        return new EjercicioData
                        {
                            Nombre = "Super Serie",
                            SuperSerie = v.Key ?? 0,
                            Link = ImageSource.FromFile("superserie.png"),
                            Orden = v.Min(b => b.Orden)
                        };
                    })).OrderBy(v => v.Orden).ToList();
                }
                // Wednesday: same query, using the Miercoles flag.
                if (dia == DayOfWeek.Wednesday)
                {
                    listView.ItemsSource = rutina.Ejercicios.Where(v => (v.SuperSerie ?? 0) == 0 && v.Miercoles && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).Select(v =>
                    {
                        return new EjercicioData
                        {
                            EjercicioId = v.Ejercicio.Id,
                            Nombre = v.EjercicioNombre,
                            Series = $"{v.SeriesLabel}: {v.SeriesCount}",
                            Repeticiones = $"{v.RepeticionesLabel}: {v.RepeticionesCount}",
                            SuperSerie = v.SuperSerie ?? 0,
                            Link = new UriImageSource
                            {
                                Uri = new Uri(v.Ejercicio.Link),
                                CachingEnabled = false
                            },
                            LinkString = v.Ejercicio.Link,
                            SeriesList = v.Series,
                            Orden = v.Orden
                        };
                    })
                    .Union(rutina.Ejercicios.Where(v => (v.SuperSerie ?? 0) != 0 && v.Miercoles && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).GroupBy(v => v.SuperSerie).Select(v =>
                    {
                        return new EjercicioData
                        {
                            Nombre = "Super Serie",
                            SuperSerie = v.Key ?? 0,
                            Link = ImageSource.FromFile("superserie.png"),
                            Orden = v.Min(b => b.Orden)
                        };
                    })).OrderBy(v => v.Orden).ToList();
                }
                // Thursday: same query, using the Jueves flag.
                if (dia == DayOfWeek.Thursday)
                {
                    listView.ItemsSource = rutina.Ejercicios.Where(v => (v.SuperSerie ?? 0) == 0 && v.Jueves && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).Select(v =>
                    {
                        return new EjercicioData
                        {
                            EjercicioId = v.Ejercicio.Id,
                            Nombre = v.EjercicioNombre,
                            Series = $"{v.SeriesLabel}: {v.SeriesCount}",
                            Repeticiones = $"{v.RepeticionesLabel}: {v.RepeticionesCount}",
                            SuperSerie = v.SuperSerie ?? 0,
                            Link = new UriImageSource
                            {
                                Uri = new Uri(v.Ejercicio.Link),
                                CachingEnabled = false
                            },
                            LinkString = v.Ejercicio.Link,
                            SeriesList = v.Series,
                            Orden = v.Orden
                        };
                    })
                    .Union(rutina.Ejercicios.Where(v => (v.SuperSerie ?? 0) != 0 && v.Jueves && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).GroupBy(v => v.SuperSerie).Select(v =>
                    {
                        return new EjercicioData
                        {
                            Nombre = "Super Serie",
                            SuperSerie = v.Key ?? 0,
                            Link = ImageSource.FromFile("superserie.png"),
                            Orden = v.Min(b => b.Orden)
                        };
                    })).OrderBy(v => v.Orden).ToList();
                }
                // Friday: same query, using the Viernes flag.
                if (dia == DayOfWeek.Friday)
                {
                    listView.ItemsSource = rutina.Ejercicios.Where(v => (v.SuperSerie ?? 0) == 0 && v.Viernes && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).Select(v =>
                    {
                        return new EjercicioData
                        {
                            EjercicioId = v.Ejercicio.Id,
                            Nombre = v.EjercicioNombre,
                            Series = $"{v.SeriesLabel}: {v.SeriesCount}",
                            Repeticiones = $"{v.RepeticionesLabel}: {v.RepeticionesCount}",
                            SuperSerie = v.SuperSerie ?? 0,
                            Link = new UriImageSource
                            {
                                Uri = new Uri(v.Ejercicio.Link),
                                CachingEnabled = false
                            },
                            LinkString = v.Ejercicio.Link,
                            SeriesList = v.Series,
                            Orden = v.Orden
                        };
                    })
                    .Union(rutina.Ejercicios.Where(v => (v.SuperSerie ?? 0) != 0 && v.Viernes && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).GroupBy(v => v.SuperSerie).Select(v =>
                    {
                        return new EjercicioData
                        {
                            Nombre = "Super Serie",
                            SuperSerie = v.Key ?? 0,
                            Link = ImageSource.FromFile("superserie.png"),
                            Orden = v.Min(b => b.Orden)
                        };
                    })).OrderBy(v => v.Orden).ToList();
                }
                // Saturday: same query, using the Sabado flag.
                if (dia == DayOfWeek.Saturday)
                {
                    listView.ItemsSource = rutina.Ejercicios.Where(v => (v.SuperSerie ?? 0) == 0 && v.Sabado && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).Select(v =>
                    {
                        return new EjercicioData
                        {
                            EjercicioId = v.Ejercicio.Id,
                            Nombre = v.EjercicioNombre,
                            Series = $"{v.SeriesLabel}: {v.SeriesCount}",
                            Repeticiones = $"{v.RepeticionesLabel}: {v.RepeticionesCount}",
                            SuperSerie = v.SuperSerie ?? 0,
                            Link = new UriImageSource
                            {
                                Uri = new Uri(v.Ejercicio.Link),
                                CachingEnabled = false
                            },
                            LinkString = v.Ejercicio.Link,
                            SeriesList = v.Series,
                            Orden = v.Orden
                        };
                    })
                    .Union(rutina.Ejercicios.Where(v => (v.SuperSerie ?? 0) != 0 && v.Sabado && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).GroupBy(v => v.SuperSerie).Select(v =>
                    {
                        return new EjercicioData
                        {
                            Nombre = "Super Serie",
                            SuperSerie = v.Key ?? 0,
                            Link = ImageSource.FromFile("superserie.png"),
                            Orden = v.Min(b => b.Orden)
                        };
                    })).OrderBy(v => v.Orden).ToList();
                }
                // Sunday: same query, using the Domingo flag; DayOfWeek.Sunday comes from
                // DateTime.Now on Sundays and from the "DO" label.
                if (dia == DayOfWeek.Sunday)
                {
                    // Ejercicio must be non-null on every entry, since the filter reads
                    // Ejercicio.Link before any row is built.
                    listView.ItemsSource = rutina.Ejercicios.Where(v => (v.SuperSerie ?? 0) == 0 && v.Domingo && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).Select(v =>
                    {
                        return new EjercicioData
                        {
                            EjercicioId = v.Ejercicio.Id,
                            Nombre = v.EjercicioNombre,
                            Series = $"{v.SeriesLabel}: {v.SeriesCount}",
                            Repeticiones = $"{v.RepeticionesLabel}: {v.RepeticionesCount}",
                            SuperSerie = v.SuperSerie ?? 0,
                            Link = new UriImageSource
                            {
                                Uri = new Uri(v.Ejercicio.Link),
                                CachingEnabled = false
                            },
                            LinkString = v.Ejercicio.Link,
                            SeriesList = v.Series,
                            Orden = v.Orden
                        };
                    })
                    .Union(rutina.Ejercicios.Where(v => (v.SuperSerie ?? 0) != 0 && v.Domingo && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).GroupBy(v => v.SuperSerie).Select(v =>
                    {
                        return new EjercicioData
                        {
                            Nombre = "Super Serie",
                            SuperSerie = v.Key ?? 0,
                            Link = ImageSource.FromFile("superserie.png"),
                            Orden = v.Min(b => b.Orden)
                        };
                    })).OrderBy(v => v.Orden).ToList();
                }
            }
        }
    }
}
