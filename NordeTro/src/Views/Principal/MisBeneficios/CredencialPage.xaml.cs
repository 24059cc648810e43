/*
 * Xamarin.Forms page that builds its compiled XAML layout, then binds it to a new
 * CredencialViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NordeTro.ViewModels.MasterPrincipal.MisBeneficios;

namespace NordeTro.Views.Principal.MisBeneficios
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CredencialPage : ContentPage
    {
        public CredencialPage()
        {
            InitializeComponent();
            // Each page instance gets its own view model, assigned once the XAML elements exist.
            BindingContext = new CredencialViewModel();
        }
    }
}
