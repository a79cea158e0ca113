/*
 * Hosts the app's menu-and-detail shell: picking a menu entry runs ListView_ItemSelected, which
 * reads the signed-in member from Session, asks the service for the member's status and pending
 * surveys, and only then swaps Detail for the chosen page. The constructor wires the menu,
 * subscribes to new-message notices that change the chat icon, and starts GetData, which loads the
 * gym's two colours into App.Parameters and the shared Primary, PrimaryDark and Accent resources.
 * GetData is called without await, so the constructor returns before the colours arrive.
 */
using System;
using System.Collections.Generic;
using ElnoRa.App.Helpers;
using Newtonsoft.Json;
using System.Linq;

using DTOs.Xamarin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using ElnoRa.App.Services;



namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : MasterDetailPage
    {


        public MainPage()
        {

            InitializeComponent();

            // The selection is cleared at the end of a completed pick, which lets the same entry
            // fire this handler again.
            MasterPage.ListView.ItemSelected += ListView_ItemSelected;
            NavigationPage.SetBackButtonTitle(this, String.Empty);

            // A "MensajeNuevo" message marks the chat button as having unread news.
            // ChatToolbarItem_Clicked restores the normal icon.
            MessagingCenter.Subscribe<MensajesPage>(this, "MensajeNuevo", (sender) =>
            {
                this.chatToolbarItem.Icon = "nuevo.png";
            });

            GetData();

            // The page is its own binding context, so its XAML bindings resolve against MainPage's
            // members.
            BindingContext = this;

        }

        private async void GetData()
        {
            try
            {
                // The reply is read as two comma-separated hex colours. For example,
                // "#112233,#445566" gives Color1 "#112233" and Color2 "#445566". A reply without a
                // comma throws at the second index and ends in the catch below.
                string color = await BaseService.GetAsync("/images/color.txt", "", false, "");
           
                // App.Parameters is replaced before the split, so a reply without a comma leaves a
                // fresh GymParamViewModel holding only Color1.
                App.Parameters = new GymParamViewModel();
                App.Parameters.Color1 = color.Split(',')[0];
                App.Parameters.Color2 = color.Split(',')[1];
                Application.Current.Resources["Primary"] = Color.FromHex(App.Parameters.Color1);
                Application.Current.Resources["PrimaryDark"] = Color.FromHex(App.Parameters.Color2);

                // Accent reuses the first colour; the second is only used for PrimaryDark.
                Application.Current.Resources["Accent"] = Color.FromHex(App.Parameters.Color1);
            }
            catch
            {
                // Without the gym's colours the app keeps the ones it has; the pages report a
                // service that does not answer.
            }
        }


        async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as MainPageMenuItem;
            if (item == null)
                return;


            // Logoff is handled before any member or network check, so signing out works without a
            // loaded member or a reachable service.
            if (item.ClassId == "Logoff")
            {
                Settings.GymServiceRestSettings = "";
                Settings.NumeroDocumentoSettings = "";
                Settings.Clear();
                // The signed-in member is kept in the session; the next one must not find it.
                Session.Clear();
                // Replacing MainPage drops this shell and its navigation stacks.
                Application.Current.MainPage = new RegisterPage();
                return;
            }


            var usuario = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;
            // Until the main page has loaded the member (it says so when it cannot), there is
            // nothing to check an entry against.
            if (usuario == null)
                return;

            try

            {
                // Any reply containing "Inhabilitado" marks the member disabled, and every other
                // reply marks them enabled. The session's member object is changed in place, so
                // the status carries over to later picks.
                var estado = await BaseService.GetAsync($"/{usuario.Id}/estado", "", false, "");
                if (estado.Contains("Inhabilitado"))
                {
                    usuario.Estado = "Inhabilitado";
                }
                else
                {
                    usuario.Estado = "Habilitado";
                }
            }
            catch
            {
                // If the status request fails, Estado keeps the value the member object already
                // had, and the check below uses it.
                ;
            }

            if (usuario.Estado.Equals("Inhabilitado"))
            {
                await DisplayAlert(Title, "Tienes que Abonar la Cuota de tu Gimnasio para Poder Acceder a los Módulos", "Aceptar");
                return;
            }

            try
            {
                // The member id goes as the query text "id=<Id>". The reply is a JSON array of
                // surveys, and an empty array lets the pick go on.
                var encuestas = await BaseService.GetAsync("api/v1/cliente/encuesta", "id=" + usuario.Id, false, "");

                // Any unanswered survey blocks every module, including ones with no module check,
                // until the member answers it. Both buttons, and closing the sheet, return without
                // changing Detail.
                if (JsonConvert.DeserializeObject<List<EncuestaXamarin>>(encuestas).Any())
                {
                    var respuesta = await DisplayActionSheet(Title, "Tenes Encuestas Sin Responder", "Cancelar", "Ir a Encuestas");
                    if (respuesta != null && !respuesta.Equals("Cancelar"))
                    {

                        await Navigation.PushModalAsync(new EncuestasPage());

                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                // A failed survey request or an unreadable reply stops the pick and shows the
                // exception's message.
                await DisplayAlert(Title, ex.Message, "Aceptar");
                return;
            }


            // This is a substring match, so any ClassId containing "Mis Turnos" opens
            // MisTurnosPage. The other entries need an exact match.
            if(item.ClassId.Contains("Mis Turnos"))
            {

                Detail = new NavigationPage(new MisTurnosPage());
            }

            else if (item.ClassId == "Entrenamiento")
            {

                // Entrenamiento, Nutricion and Turnos open only if the member's Modulos holds an
                // entry whose Nombre equals the ClassId.
                if (usuario.Modulos.SingleOrDefault(u => u.Nombre.Equals(item.ClassId)) == null)
                {
                    await DisplayAlert(Title, "No tenés este Módulo Activo. Pedíselo a tu Gimnasio.", "Aceptar");
                    return;
                }

                Detail = new NavigationPage(new RutinasListPage());


            }

            else if (item.ClassId == "Nutricion")
            {

                if (usuario.Modulos.SingleOrDefault(u => u.Nombre.Equals(item.ClassId)) == null)
                {
                    await DisplayAlert(Title, "No tenés este Módulo Activo. Pedíselo a tu Gimnasio.", "Aceptar");
                    return;
                }

                Detail = new NavigationPage(new Dietas());
            }


            else if (item.ClassId == "Dietas")
            {

                // This entry opens the same Dietas page as Nutricion without any module check.
                Detail = new NavigationPage(new Dietas());
            }

            else if (item.ClassId == "Clases Grabadas")
            {
                Detail = new NavigationPage(new brimetro.ClasesPage());


            }

            else if (item.ClassId == "Enciclopedia")
            {
                Detail = new NavigationPage(new GrupoMuscularPage());

            }

            else if (item.ClassId == "Mis Encuestas")
            {

                // A fixed notice is shown without changing Detail, and the menu still closes
                // afterwards.
                await DisplayAlert(Title, "No hay encuestas actualmente", "Aceptar");
            }

            else if (item.ClassId == "Turnos")
            {

                if (usuario.Modulos.SingleOrDefault(u => u.Nombre.Equals(item.ClassId)) == null)
                {
                    await DisplayAlert(Title, "No tenés este Módulo Activo. Pedíselo a tu Gimnasio.", "Aceptar");
                    return;
                }

                Detail = new NavigationPage(new TurnosPage());


            }


            else if (item.ClassId == "Logoff")
            {

                Settings.Clear();
                Application.Current.MainPage = new RegisterPage();
            }


            else
            {
                // Any other entry builds its page from TargetType, which needs a public
                // parameterless constructor. The menu title becomes the page title.
                var page = (Page)Activator.CreateInstance(item.TargetType);
                page.Title = item.Title;
                Detail = new NavigationPage(page);
            }

            // The menu closes and the selection clears only when no branch returned early.
            IsPresented = false;

            MasterPage.ListView.SelectedItem = null;
        }

        async void ChatToolbarItem_Clicked(object sender, EventArgs e)
        {
            ((ToolbarItem)sender).Icon = "chat.png";
            // The icon set by the MensajeNuevo subscription is reset before the news page opens
            // modally.
            await Navigation.PushModalAsync(new NoticiasPage());
        }

        async void CarnetToolbarItem_Clicked(object sender, EventArgs e)
        {
            // The card page opens modally over the shell, and the current Detail stays as it is.
            await Navigation.PushModalAsync(new CarnetPage());
        }
    }
}
