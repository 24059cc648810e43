/*
 * Builds the page for one training sub-plan and binds it to a view model created from that
 * sub-plan and the plan id.
 */
using Xamarin.Forms;
using NordeTro.ViewModels.MasterPrincipal.Plan;
using NordeTro.Models;

namespace NordeTro.Views.Principal.MisPlanes
{
    public partial class PlanRutinaEntranamientoPage : ContentPage
    {
        public PlanRutinaEntranamientoPage(SubPlanEntrenamiento subplan, string idPlan)
        {
            InitializeComponent();
            // Set after InitializeComponent, so the bindings declared in the XAML layout take
            // their values from this view model.
            BindingContext = new PlanRutinaEntrenamientoPageViewModel(subplan, idPlan);
        }
    }
}
