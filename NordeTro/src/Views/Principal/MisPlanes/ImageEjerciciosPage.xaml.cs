/*
 * Shows a compiled XAML page whose bindings read from a view model built around the exercise plan
 * passed to the constructor.
 */
using NordeTro.ViewModels.MasterPrincipal.Plan;
using NordeTro.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.MisPlanes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageEjerciciosPage : ContentPage
    {
        public ImageEjerciciosPage(PlanEntrenamientoEjercicios plan)
        {
            InitializeComponent();
            // Set after InitializeComponent, so the XAML bindings already exist and resolve
            // against this view model.
            BindingContext = new PopModalEjerciciosPageViewModel(plan);
        }
    }
}
