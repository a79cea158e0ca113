/*
 * Builds a menu list of pages and fills in the user's avatar and full name. The constructor
 * creates the entries, binds them to the XAML list and exposes that list through the public
 * ListView field. It then starts LlenarDatos, which looks up a person by document type and number,
 * uses that person's Id to fetch the client record, and copies the photo and full name into the
 * header. The two requests must run in that order, because the second one needs the Id that the
 * first one returns.
 */
using System;
using System.Collections.Generic;
using DTOs.Xamarin;
using Newtonsoft.Json;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPageMaster : ContentPage
    {
        /// <summary>
        /// Refers to the same control as listView once the constructor has run, which gives other
        /// classes access to the menu list and its selected items.
        /// </summary>
        public ListView ListView;

        public MainPageMaster()
        {
            InitializeComponent();

            // Each entry pairs an icon file and a title with the page type it stands for, and the
            // list shows the entries in the order they appear here.
            var masterPageItems = new List<MainPageMenuItem>
            {
                new MainPageMenuItem
                {
                    Id = 0,
                    Icono = "home.png",
                    ClassId = "BrimeTro",
                    Title = "Inicio",
                    TargetType = typeof(MainPageDetail)
                },
                new MainPageMenuItem
                {
                    Id = 1,
                    Icono = "grabadas.png",
                    ClassId = "Clases Grabadas",
                    Title = "Clases Grabadas",
                    TargetType = typeof(brimetro.ClasesPage)
                },                
                new MainPageMenuItem
                {
                    Id = 1,
                    Icono = "usuario.png",
                    ClassId = "Carnet Digital",
                    Title = "Carnet Digital",
                    TargetType = typeof(CarnetPage)
                },                                
                new MainPageMenuItem
                {
                    Id = 2,
                    Icono = "medidas.png",
                    ClassId = "Medidas Corporales",
                    Title = "Medidas Corporales",
                    TargetType = typeof(MedidasCorporalesPage)
                },
                new MainPageMenuItem
                {
                    Id = 2,
                    Icono = "reservas.png",
                    ClassId = "Mis Reservas",
                    Title = "Mis Turnos",
                    TargetType = typeof(MisTurnosPage)
                },
                new MainPageMenuItem
                {
                    Id = 3,
                    Icono = "encuesta.png",
                    ClassId = "Mis Encuestas",
                    Title = "Mis Encuestas",
                    TargetType = typeof(EncuestasPage)
                },
                new MainPageMenuItem
                {
                    Id = 4,
                    Icono = "profesores.png",
                    ClassId = "Profesores",
                    Title = "Profesores",
                    TargetType = typeof(ProfesoresPage)
                },
                new MainPageMenuItem
                {
                    Id = 5,
                    Icono = "perfil.png",
                    ClassId = "Mi Perfil",
                    Title = "Mi Perfil",
                    TargetType = typeof(MyProfilePage)
                },

                new MainPageMenuItem
                {
                    Id = 7,
                    Icono = "sucursales.png",
                    ClassId = "Sucursales",
                    Title = "Sucursales",
                    TargetType = typeof(SucursalesPage)
                },
                new MainPageMenuItem
                {
                    Id = 7,
                    Icono = "salir.png",
                    ClassId = "Logoff",
                    Title = "Cerrar Sesion",
                    TargetType = typeof(LogOffPage)
                }
            };

            // Must come after InitializeComponent, because the named listView control is created
            // from the XAML there.
            listView.ItemsSource = masterPageItems;
            ListView = listView;

            // Not awaited: the constructor returns at once and the avatar and name fill in
            // whenever both requests finish. If they fail, the menu keeps its default avatar and
            // no name; the main page reports the failed load.
            LlenarDatos();
        }
        /// <summary>
        /// Async void, so the caller gets no Task, and any exception thrown here would go
        /// unobserved if the try block below did not catch it.
        /// </summary>
        async private void LlenarDatos()
        {
            try
            {
                // The document type is a fixed identifier that is upper-cased before it goes into
                // the query, and the document number is read from Settings.
                var queryparams = $"tipoDocumento={"55436be1-3dd6-e711-bf48-340286300989".ToUpper()}&numeroDocumento={Settings.NumeroDocumentoSettings}";

                var json = await BaseService.GetAsync("api/v1/persona/xamarin", queryparams);

                // If the response deserializes to null, reading persona.Id throws, and the catch
                // below swallows it before the second request is made.
                var persona = JsonConvert.DeserializeObject<PersonaXamDto>(json);

                // Replaces the first query, so the client request is keyed only by the person's
                // Id.
                queryparams = "id=" + persona.Id;

                json = await BaseService.GetAsync("api/v1/cliente/xamarin", queryparams);
                var cliente = JsonConvert.DeserializeObject<ClienteXamDto>(json);
                // An empty or whitespace photo leaves the avatar set in XAML unchanged.
                if (!string.IsNullOrWhiteSpace(cliente.Foto)) {
                    // Removes a leading PNG or JPEG data-URI prefix so that only the base64 text
                    // is decoded; for example, "data:image/png;base64,iVBOR..." becomes
                    // "iVBOR...".
                    imgAvatar.Source = ImageHelper
                        .ImageFromBase64(cliente.Foto.Replace("data:image/png;base64,", "")
                            .Replace("data:image/jpeg;base64,", ""));
                }
                // The name is stored in Settings first, and the label then shows the value read
                // back from Settings.
                Settings.FullNameSettings = cliente.NombreCompleto;
                lblFullName.Text = Settings.FullNameSettings;
            }
            catch (Exception)
            {
                // The main page reports a service that does not answer.
            }
        }
    }
}
