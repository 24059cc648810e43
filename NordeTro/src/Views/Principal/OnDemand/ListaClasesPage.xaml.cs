/*
 * Builds the page from its compiled XAML, then binds it to a view model created from the class id
 * that the caller passes in.
 */
using NordeTro.ViewModels.MasterPrincipal.OnDemand;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.OnDemand
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaClasesPage : ContentPage
    {
        public ListaClasesPage(string idClase)
        {
            InitializeComponent();
            // The id is handed to the view model unchanged; the page does no checking of it.
            BindingContext = new ListaClasesPageViewModel(idClase);
        }
    }
}
