/*
 * Builds the compiled XAML page and binds it to its own newly created CredencialViewModel.
 */
using NordeTro.ViewModels.MasterPrincipal.MisBeneficios;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.MisContratos
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MisContratosPage : ContentPage
    {
        public MisContratosPage()
        {
            InitializeComponent();
            // Set after InitializeComponent, so the XAML bindings resolve against this view model.
            this.BindingContext = new CredencialViewModel();
        }
    }
}
