/*
 * Fills the page's labels with one body measurement of the client stored in the session, then
 * derives a body mass index with a band label, a basal metabolism figure and a body fat index, the
 * last two using age and the sexo flag.
 */
namespace ElnoRa.App
{
	using System;
	using global::DTOs.Xamarin;
	using ElnoRa.App.Helpers;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	/// <summary>Page that shows a body measurement of the active client.</summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MedidaCorporalPage : ContentPage
	{
		/// <summary>Initializes a new instance of the <see cref="MedidaCorporalPage" /> class.</summary>
		/// <param name="medida">The medida.</param>
		public MedidaCorporalPage(MedidaXamDto medida)
		{
			this.InitializeComponent();

			var cliente = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;

			this.lblTitulo.Text = "Medidas tomadas el dia " + medida.FechaString;

			bool sexo = cliente.SexoId == Guid.Parse("52436bea-3dd9-e712-bf48-340286300989");

			this.lblAltura.Text = "Altura: " + medida.Altura + " cm";
			this.lblCadera.Text = "Cadera: " + medida.Cadera + " cm";
			this.lblCintura.Text = "Cintura: " + medida.Cintura + " cm";
			this.lblCuello.Text = "Cuello: " + medida.Cuello + " cm";
			this.lblPeso.Text = "Peso: " + medida.Peso + " kg";

			// Altura is in centimetres, so it is divided by 100 first; Peso 70 and Altura 175 give
			// 70 / 3.0625 = 22.857, shown as 22.86.
			var IMC = medida.Peso / ((medida.Altura / 100) * (medida.Altura / 100));
			this.lblIMC.Text = "IMC: " + IMC.ToString("N2");

			this.lblIGCDesc.Text = string.Empty;

			// Each band includes its upper bound, so 24.9 is Normal while 24.95 falls to
			// Sobrepeso.
			if (IMC <= 18.5m)
			{
				this.lblIGCDesc.Text = "(Bajo peso)";
			}
			else if (IMC > 18.5m && IMC <= 24.9m)
			{
				this.lblIGCDesc.Text = "(Normal)";
			}
			else if (IMC > 24.9m && IMC <= 29.9m)
			{
				this.lblIGCDesc.Text = "(Sobrepeso)";
			}
			else
			{
				this.lblIGCDesc.Text = "(Obeso)";
			}

			// Counts whole 365-day periods, so 10,957 days gives 30.
			int edad = DateTime.Now.Subtract(cliente.FechaNacimiento).Days / 365;

			// The last term adds 5 or takes off 161 depending on sexo.
			var MB = 10 * medida.Peso +
			   6.5m * medida.Altura -
			   5 * edad + (sexo ? 5 : -161);

			this.lblMB.Text = "Metabolismo Basal: " + MB.ToString("N2");

			var IGC = 1.2m * IMC +
				0.23m * edad - 10.8m * (sexo ? 1 : 0) -
				5.4m;

			this.lblIGC.Text = "Indice Grasa Corporal: " + IGC.ToString("N2") + "%";

			this.lblObs.Text = "Observaciones: " + medida.Observaciones;

			// Shown only on iOS, where pressing it pops this page off the navigation stack.
			this.VolverButton.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);
			this.VolverButton.Clicked += async (sender, e) =>
			{
				await this.Navigation.PopAsync();
			};
		}
	}
}
