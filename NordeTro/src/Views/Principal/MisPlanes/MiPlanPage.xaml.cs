/*
 * Builds a compiled-XAML Xamarin.Forms page, then binds it to a new MiPlanPageViewModel built from
 * the caller's tipo string.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NordeTro.Controls;
using NordeTro.ViewModels.MasterPrincipal.Plan;

namespace NordeTro.Views.Principal.MisPlanes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MiPlanPage : ContentPage
    {
        public MiPlanPage(string tipo)
        {
            InitializeComponent();
            BindingContext = new MiPlanPageViewModel(tipo);
        }
    }
}
