using NordeTro.ViewModels.MasterPrincipal.Turnos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.MisTurnos
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MisTurnosPage : ContentPage
    {
        /// <summary>
        /// The classes of the given branch; its date picker hands today to the view model first.
        /// </summary>
        public MisTurnosPage(string sede)
        {
            InitializeComponent();
            BindingContext = new MisTurnosPageViewModel(sede);
        }
    }
}
