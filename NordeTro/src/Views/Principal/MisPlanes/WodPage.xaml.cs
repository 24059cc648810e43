/*
 * Shows a page for one training plan, binding its XAML to a view model built from that plan.
 */
using NordeTro.Models;
using NordeTro.ViewModels.MasterPrincipal.Plan;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.MisPlanes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WodPage : ContentPage
	{
		public WodPage (PlanEntrenamiento plan)
		{
			InitializeComponent();

            // Each page instance gets its own view model for the plan it was given.
            BindingContext = new WodPageViewModel(plan);
		}
	}
}
