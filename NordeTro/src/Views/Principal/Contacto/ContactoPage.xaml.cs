/*
 * Code-behind for a Xamarin.Forms page that loads its compiled XAML and binds it to a new contact
 * view model.
 */
using NordeTro.ViewModels.MasterPrincipal.Contacto;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.Contacto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactoPage : ContentPage
    {
        public ContactoPage()
        {
            InitializeComponent();
            // Each page gets its own view model, and setting it after InitializeComponent passes
            // it on to the elements the XAML created.
            BindingContext = new ContactoPageViewModel();
        }
    }
}
