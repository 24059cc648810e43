/*
 * Loads the page's compiled XAML layout, then binds it to a new view model.
 */
using NordeTro.ViewModels.MasterPrincipal.Turnos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.MisTurnos
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SedesTurnosPage : ContentPage
	{
		public SedesTurnosPage ()
		{
			InitializeComponent ();

			// Each page instance gets its own view model, which the XAML bindings resolve against.
			this.BindingContext = new SedesTurnosPageViewModel();
		}
	}
}
