/*
 * Page that shows a given ReservaTurnosModel through XAML bindings, with a
 * PopModalVivoPageViewModel built from that model.
 */
using NordeTro.Models;
using NordeTro.ViewModels.MasterPrincipal.Vivo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.Vivo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PopupVivo : ContentPage
	{
		public PopupVivo (ReservaTurnosModel vivo)
		{
			InitializeComponent ();
			// Set after InitializeComponent, so the elements the XAML creates bind to this view
			// model.
			BindingContext = new PopModalVivoPageViewModel(vivo);
		}
	}
}
