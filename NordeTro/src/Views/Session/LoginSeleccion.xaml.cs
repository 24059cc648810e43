/*
 * Loads the page's compiled XAML, then binds it to a view model built from the caller's document
 * and toggle values.
 */
using NordeTro.ViewModels.Session;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Session
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginSeleccion : ContentPage
    {
        public LoginSeleccion(string Documento,bool IsToggle)
        {
            InitializeComponent();
            // Both arguments pass through unchanged; the page itself keeps no state.
            BindingContext = new LoginSeleccionViewModel(Documento,IsToggle);
        }
    }
}
