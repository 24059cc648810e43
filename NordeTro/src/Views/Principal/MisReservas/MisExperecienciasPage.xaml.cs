/*
 * Code-behind for a compiled-XAML Xamarin.Forms page that loads its layout and binds it to an
 * ExperienciasPageViewModel, so all of the page's bindings resolve against that view model.
 */
using NordeTro.ViewModels.MasterPrincipal.Experiencia;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.MisReservas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MisExperecienciasPage : ContentPage
    {
        public MisExperecienciasPage()
        {
            InitializeComponent();
            // Each page instance builds its own view model, so two open copies of this page never
            // share state.
            this.BindingContext = new ExperienciasPageViewModel();
        }
    }
}
