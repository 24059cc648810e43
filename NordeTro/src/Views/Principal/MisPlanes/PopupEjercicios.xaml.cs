/*
 * Page that loads its XAML layout, then binds it to a PopModalEjerciciosPageViewModel built from
 * the given PlanEntrenamientoEjercicios.
 */
using NordeTro.ViewModels.MasterPrincipal.Plan;
using NordeTro.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.MisPlanes
{
	public partial class PopupEjercicios : ContentPage
	{
		public PopupEjercicios (PlanEntrenamientoEjercicios plan)
		{
			InitializeComponent ();
			BindingContext = new PopModalEjerciciosPageViewModel(plan);
		}
	}
}
