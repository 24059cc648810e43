/*
 * Shows a Xamarin.Forms page for one class plan, binding its compiled XAML to a view model created
 * from that plan.
 */
using NordeTro.Models;
using NordeTro.ViewModels.MasterPrincipal.OnDemand;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.OnDemand
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnDemandEjercicios : ContentPage
    {
        public OnDemandEjercicios(ListaClasesModel plan)
        {
            InitializeComponent();
            // Each page builds its own view model around the plan passed to it.
            BindingContext =new PopModalOnDemandViewModel(plan);
        }
    }
}
