/*
 * Code-behind for a compiled XAML page that builds its controls, then binds them to its own
 * ReservasPageViewModel.
 */
using NordeTro.ViewModels.MasterPrincipal.MisReservas;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.MisReservas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MisReservasPage : ContentPage
    {
        public MisReservasPage()
        {
            InitializeComponent();
            // Each page instance creates a separate view model, so no binding state is shared
            // between instances.
            this.BindingContext = new ReservasPageViewModel();
        }
    }
}
