/*
 * Builds a compiled XAML page and gives each new instance its own view model to bind against.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.Vivo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SedesVivoPage : ContentPage
    {
        public SedesVivoPage()
        {
            InitializeComponent();
            // Set after InitializeComponent so the already created XAML elements pick up this
            // context.
            BindingContext = new ViewModels.MasterPrincipal.Vivo.SedesVivoPageViewModel();
        }
    }
}
