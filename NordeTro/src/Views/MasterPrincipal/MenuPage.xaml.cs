using NordeTro.ViewModels.MasterPrincipal;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.MasterPrincipal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        public MenuPage()
        {
            InitializeComponent();
            // The menu entries and their tap come from this view model.
            BindingContext = new MenuPageViewModel();
        }
    }
}
