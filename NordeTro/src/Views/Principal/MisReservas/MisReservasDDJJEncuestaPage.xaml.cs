/*
 * Compiled XAML page that, once its components load, binds to a view model built from IdEncuesta
 * and IdReserva.
 */
using NordeTro.ViewModels.MasterPrincipal.MisReservas;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.MisReservas {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MisReservasDDJJEncuestaPage : ContentPage {
        public MisReservasDDJJEncuestaPage (string IdEncuesta, string IdReserva) {
            InitializeComponent ();
            // Both identifiers pass through unchanged; the page keeps no other reference to the
            // view model.
            this.BindingContext = new MisReservasDDJJEncuestaPageViewModel (IdEncuesta, IdReserva);
        }
    }
}
