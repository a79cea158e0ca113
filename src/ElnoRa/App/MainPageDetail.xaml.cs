/*
 * Builds a home screen of image tiles from server data and routes taps on those tiles to feature
 * pages. On construction it loads the module list, the person and the client, then stores the
 * client in Session for the tap handler. It adds one tile for each module that is both billable
 * and selectable, then a fixed encyclopedia tile. A tap re-checks the client's enabled state, then
 * any pending surveys, then the tile's module, before it navigates. A connectivity subscription
 * shows an offline modal page while the connection is down.
 */
using DTOs.Xamarin;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using brimetro;
using System;
using System.Collections.Generic;
using System.Linq;
using ElnoRa.App.DTOs;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ElnoRa.App
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainPageDetail : ContentPage
	{

		public MainPageDetail()
		{
			InitializeComponent ();

			// Both the UriImageSource cache and the FFImageLoading cache are turned off, so the
			// animation is downloaded again each time it loads.
			gif.Source = new UriImageSource { Uri = new Uri(BaseService.BASEADDRESS + "/images/gs_animation_white.gif"), CachingEnabled = false };
			gif.CacheType = FFImageLoading.Cache.CacheType.None;

			// Bindings in the XAML resolve against this page's own properties, such as IsBusy,
			// which LlenarDatos sets.
			BindingContext = this;
			// LlenarDatos is async void, so the constructor does not wait for it and the tiles
			// appear once the requests finish. Errors are shown as alerts inside that method.
			LlenarDatos();

			// The event only reports changes, so the check below covers a page that opens while
			// already offline.
			CrossConnectivity.Current.ConnectivityChanged += Current_ConnectivityChanged;
			//Si al ingresar no hay internet, mostramos el popup sin internet
			if (!CrossConnectivity.Current.IsConnected)
				Navigation.PushModalAsync(new NoConnectPage());
		}

		void Current_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
		{
			if (!e.IsConnected)
			{
				Navigation.PushModalAsync(new NoConnectPage());
			}
			else if (Navigation.ModalStack.LastOrDefault() is NoConnectPage)
			{
				// Only the offline page is taken down; any other modal page stays.
				Navigation.PopModalAsync(true);
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		/// <summary>
		/// The three requests run in order because each depends on the last: the person lookup
		/// needs the stored document number, and the client lookup needs person.Id.
		/// </summary>
		private async void LlenarDatos()
		{
			try
			{
				IsBusy = true;
				var responseModulos = await BaseService.GetAsync("api/v1/modulo", string.Empty, false);
				var modulos = JsonConvert.DeserializeObject<List<Modulo>>(responseModulos);

				// For example, a stored document number of 12345678 yields "tipoDocumento=<that
				// uppercased id>&numeroDocumento=12345678".
				var parameters = string.Format("tipoDocumento={0}&numeroDocumento={1}", "55436be1-3dd6-e711-bf48-340286300989".ToUpper(), Settings.NumeroDocumentoSettings);
				var responsePersona = await BaseService.GetAsync("api/v1/persona/xamarin", parameters, false);
				var persona = JsonConvert.DeserializeObject<PersonaXamDto>(responsePersona);

				var responseCliente = await BaseService.GetAsync("api/v1/cliente/xamarin", "id=" + persona.Id.ToString(), false);
				var cliente = JsonConvert.DeserializeObject<ClienteXamDto>(responseCliente);
				// Tap_Tapped reads this client back from Session under the same key.
				Session.Add(Constantes.UsuarioActivoKey, cliente);


				// Every tile shares this one recognizer. The handler tells tiles apart by the
				// sender's ClassId.
				TapGestureRecognizer tap = new TapGestureRecognizer();
				tap.Tapped += Tap_Tapped;

				ImageSource imgSource = null;

				StackLayout stack = null;
				AbsoluteLayout absolute = null;

				//chequear si el gimnasio tiene modulos habilitados para mostrar en la lista y que no sean false ambos
				foreach (Modulo m in modulos)
				{
					// A module with either flag false gets no tile.
					if (m.EsFacturable && m.EsSeleccionable)
					{
						// The picture is chosen by a lowercase substring of Imagen. "Turnos" maps
						// to turnos.png, "DIETAS" maps to dietas.png, and any other value maps to
						// entrenamiento.png. A null Imagen throws here, which ends the load in the
						// catch block but keeps the tiles already added.
						if (m.Imagen.ToLower().Contains("turno"))
						{
							imgSource = new UriImageSource { Uri = new Uri(BaseService.BASEADDRESS + "/images/turnos.png"), CachingEnabled = false };
						}
						else if (m.Imagen.ToLower().Contains("dietas"))
						{
							imgSource = new UriImageSource { Uri = new Uri(BaseService.BASEADDRESS + "/images/dietas.png"), CachingEnabled = false };
						}
						else
						{
							imgSource = new UriImageSource { Uri = new Uri(BaseService.BASEADDRESS + "/images/entrenamiento.png"), CachingEnabled = false };
						}

						// ClassId carries the module's Nombre, which is the only key Tap_Tapped
						// routes on.
						stack = new StackLayout
						{
							HorizontalOptions = LayoutOptions.FillAndExpand,
							HeightRequest = 200,
							ClassId = m.Nombre,
							Padding = 0,
							Spacing = 0,
						};

						// The image spans the whole layout through the proportional rectangle with
						// All flags. The label keeps its own size and is centred by
						// PositionProportional.
						absolute = new AbsoluteLayout
						{
							Children =
						{
							{
								new Image
								{
									Aspect = Aspect.Fill,
									Source = imgSource,
									HeightRequest = 200,
									HorizontalOptions = LayoutOptions.FillAndExpand,
									VerticalOptions = LayoutOptions.FillAndExpand
								},
								new Rectangle(.5, .5, 1, 1),
								AbsoluteLayoutFlags.All
							}, {
								new Label
								{
									Text = m.Nombre,
									TextColor = Color.White,
									FontSize = 24,
									FontAttributes = FontAttributes.Bold,
									HorizontalTextAlignment = TextAlignment.Center,
									HorizontalOptions = LayoutOptions.Center
								},
								new Rectangle(.5, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize),
								AbsoluteLayoutFlags.PositionProportional
							}
						}
						};

						stack.GestureRecognizers.Add(tap);
						stack.Children.Add(absolute);
						container.Spacing = 0;
						container.Padding = 0;

						container.Children.Add(stack);

					}

				}



				// The encyclopedia tile is added after the module tiles whatever the server
				// returns. Its image uses AspectFill, so it is cropped rather than stretched as
				// the module images are.
				imgSource = new UriImageSource { Uri = new Uri(BaseService.BASEADDRESS + "/images/enciclopedia.png"), CachingEnabled = false };
				stack = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HeightRequest = 200,
					ClassId = "Enciclopedia",
					Padding = 0,
					Spacing = 0
				};

				absolute = new AbsoluteLayout
				{
					Children =
						{
							{
								new Image
								{
									Aspect = Aspect.AspectFill,
									Source = imgSource,
									HeightRequest = 200,
									HorizontalOptions = LayoutOptions.FillAndExpand,
									VerticalOptions = LayoutOptions.FillAndExpand
								},
								new Rectangle(.5, .5, 1, 1),
								AbsoluteLayoutFlags.All
							}, {
								new Label
								{
									Text = "Enciclopedia de Ejercicios",
									TextColor = Color.White,
									FontSize = 24,
									FontAttributes = FontAttributes.Bold,
									HorizontalTextAlignment = TextAlignment.Center,
									HorizontalOptions = LayoutOptions.Center
								},
								new Rectangle(.5, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize),
								AbsoluteLayoutFlags.PositionProportional
							}
						}
				};

				stack.GestureRecognizers.Add(tap);
				stack.Children.Add(absolute);
				container.Children.Add(stack);
			}
			catch (Exception ex)
			{
				// An error whose message contains "404)" gets a fixed reinstall prompt. Any other
				// error shows its raw message.
				if (ex.Message.Contains("404)"))
				{
					await DisplayAlert(this.Title, "Los datos estan desactualizados. Desinstala la App y volve a instalarla para que se refresquen los datos con las actualizaciones de tu Gimnasio.", "Aceptar");
				}
				else
				{
					await DisplayAlert(this.Title, ex.Message, "Aceptar");
				}
			}
			finally
			{
				// Runs on both the success path and the error path, so the busy state is always
				// cleared.
				IsBusy = false;
			}
		}

		private async void Tap_Tapped(object sender, EventArgs e)
		{
			var tile = sender as StackLayout;
			if (tile == null)
				return;

			//hay que buscar los datos del ususario, para ver si puede acceder a los módulos
			ClienteXamDto usuario = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;

			try
			{
				// A reply containing "Inhabilitado" disables the client, and any other reply
				// enables it. If the request fails, Estado keeps the value the stored client
				// already had.
				var respEstadoUsuario = await BaseService.GetAsync("/" + usuario.Id.ToString() + "/estado", "", false);
				
				if(respEstadoUsuario.Contains("Inhabilitado"))
					usuario.Estado = "Inhabilitado";
				else
					usuario.Estado = "Habilitado";
			}
			catch
			{ //no reacciones, no permitiendo acceder a modulos...
			}

			// String.Equals is ordinal and case-sensitive, so only the exact text "Inhabilitado"
			// blocks access.
			if (usuario.Estado.Equals("Inhabilitado"))
			{
				await DisplayAlert(this.Title, "Tienes que Abonar la Cuota de tu Gimnasio para Poder Acceder a los Módulos", "Aceptar");
				return;
			}

			try
			{
				//Si tiene encuestas sin responder lo obligamos a responderlas
				var respEncuestas = await BaseService.GetAsync("api/v1/cliente/encuesta", "id=" + usuario.Id.ToString(), false);
				var encuestas = JsonConvert.DeserializeObject<List<EncuestaXamarin>>(respEncuestas);
				// Any pending survey stops navigation to the tapped module, whether or not the
				// user chooses to open the surveys.
				if (encuestas.Any()) {
					string action = await DisplayActionSheet(this.Title, "Tenes Encuestas Sin Responder", "Cancelar", new string[] { "Ir a Encuestas" });
					// "Cancelar" and a dismissal, which yields null, stay here; any other button
					// opens the surveys.
					if (action != null && !action.Equals("Cancelar")){
						await Navigation.PushModalAsync(new EncuestasPage());
					}
					return;
				}
			}
			catch (Exception ex)
			{
				// A failed survey request or parse also blocks navigation. Only its message is
				// shown.
				await DisplayAlert(this.Title, ex.Message, "Aceptar");
				return;
			}

			// ClassId holds the module's Nombre, so routing depends on server names matching these
			// literals exactly.
			if (tile.ClassId == "Turnos")
			{
				// SingleOrDefault returns null when the client has no module with this name. Two
				// modules with the same name would throw instead.
				if (usuario.Modulos.SingleOrDefault(u => u.Nombre.Equals(tile.ClassId)) == null)
				{
					await DisplayAlert(this.Title, "No tenés este Módulo Activo. Pedíselo a tu Gimnasio.", "Aceptar");
					return;
				}

				await Navigation.PushAsync(new TurnosPage());
			}
			else if (tile.ClassId == "Entrenamiento")
			{
				if (usuario.Modulos.SingleOrDefault(u => u.Nombre.Equals(tile.ClassId)) == null)
				{
					await DisplayAlert(this.Title, "No tenés este Módulo Activo. Pedíselo a tu Gimnasio.", "Aceptar");
					return;
				}

				await Navigation.PushAsync(new RutinasListPage());
			}
			else if (tile.ClassId == "Nutricion")
			{
				if (usuario.Modulos.SingleOrDefault(u => u.Nombre.Equals(tile.ClassId)) == null)
				{
					await DisplayAlert(this.Title, "No tenés este Módulo Activo. Pedíselo a tu Gimnasio.", "Aceptar");
					return;
				}

				await Navigation.PushAsync(new Dietas());
			}
			else if (tile.ClassId == "Dietas")
			{                                             
				// This opens the same page as Nutricion but skips the per-client module check.
				await Navigation.PushAsync(new Dietas());
			}
			else if (tile.ClassId == "Progreso")
			{
            }
			else if (tile.ClassId == "Enciclopedia") {
				// The encyclopedia tile has no module check, matching the tile that is always
				// added.
				await Navigation.PushAsync(new GrupoMuscularPage());
            }
            else if (tile.ClassId == "Mis Encuestas")
            {
	            // Reaching this branch means the survey list above was empty, so the fixed "none"
	            // message matches that state.
	            await DisplayAlert(this.Title,
		            $"No hay encuestas actualmente", "Aceptar");
            }
            else if (tile.ClassId == "Mis Turnos")
            {
	            await Navigation.PushAsync(new MisTurnosPage());
            }
            else if (tile.ClassId == "Carnet Digital")
            {
	            await Navigation.PushAsync(new CarnetPage());
            }
            else if (tile.ClassId == "Clases Grabadas")
            {
	            await Navigation.PushAsync(new ClasesPage());
            }
		}
    }
}
