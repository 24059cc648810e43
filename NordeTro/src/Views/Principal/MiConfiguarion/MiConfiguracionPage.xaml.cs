/*
 * Code-behind for a compiled-XAML settings page that binds itself to a new configuration view
 * model.
 */
using NordeTro.ViewModels.MasterPrincipal.Configuracion;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.MiConfiguarion
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MiConfiguracionPage : ContentPage
    {
        public MiConfiguracionPage()
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so the XAML elements already built inherit this
            // context.
            BindingContext = new ConfiguracionPageViewModel();
        }
    }
}
