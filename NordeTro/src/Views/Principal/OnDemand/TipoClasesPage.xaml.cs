/*
 * Xamarin.Forms page whose XAML is compiled at build time and whose bindings resolve against its
 * own view model.
 */
using NordeTro.ViewModels.MasterPrincipal.OnDemand;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.OnDemand
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TipoClasesPage : ContentPage
    {
        public TipoClasesPage ()
        {
            InitializeComponent ();
            // Each page instance creates a new view model here.
            BindingContext = new TipoClasesPageViewModel();
        }
    }
}
