/*
 * Starts the Xamarin.Forms app: it loads the XAML, constructs a BaseService, then opens MainPage
 * when a document number is stored in settings and RegisterPage otherwise.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
      /// <summary>
      /// Static, so all pages share one instance; nothing in this class sets it.
      /// </summary>
      public static GymParamViewModel Parameters { get; set; }

        public App ()
        {
            InitializeComponent();
            // Points every service call at the saved gym service before the first page loads.
            new Services.BaseService();
            // A null, empty or whitespace-only stored value sends the user to registration.
            if (!string.IsNullOrWhiteSpace(Helpers.Settings.NumeroDocumentoSettings))
            {
               Current.MainPage = new MainPage();
            }
            else 
            {
                Current.MainPage = new RegisterPage();
            }
        }

        protected override void OnSleep ()
        {
            base.OnSleep();
        }

        protected override void OnResume ()
        {
            base.OnResume();
        }
    }
}
