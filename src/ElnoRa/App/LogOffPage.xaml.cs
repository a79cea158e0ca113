/*
 * Code-behind for a page that only loads its XAML layout.
 */
using Xamarin.Forms;

namespace ElnoRa.App
{
    public partial class LogOffPage : ContentPage
    {
        public LogOffPage()
        {
            this.InitializeComponent();
        }
    }
}
