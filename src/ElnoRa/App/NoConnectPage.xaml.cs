using Plugin.Connectivity;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoConnectPage : ContentPage
    {
        public NoConnectPage()
        {
            InitializeComponent();

            //Gesto de tap para volver a intentar
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += Tap_Tapped;

            // This must follow InitializeComponent, because the named image exists only after the
            // XAML has loaded.
            imgSinConexion.GestureRecognizers.Add(tapGesture);

        }

        void Tap_Tapped(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// When this page is the only one on the stack, going back replaces the app root.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            //Si es la última página, abre el MainPage
            if (Navigation.NavigationStack.Count <= 1)
            {
                Application.Current.MainPage = new MainPage();
                // The back press is used up here, so the platform does not go on to close the
                // app instead of showing the new MainPage.
                return true;
            }
            return false;
        }

    }
}
