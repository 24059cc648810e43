/*
 * Page for one plan: the plan passed to the constructor goes into a new view model, which becomes
 * the page's binding context.
 */
using NordeTro.Models;
using NordeTro.ViewModels.MasterPrincipal.Plan;
using Xamarin.Forms;

namespace NordeTro.Views.Principal.MisPlanes
{
    public partial class DetallePlanPage : ContentPage
    {
        public DetallePlanPage(PlanEntrenamiento plan)
        {
            InitializeComponent();
            BindingContext = new DetallePlanPageViewModel(plan);
        }
    }
}
