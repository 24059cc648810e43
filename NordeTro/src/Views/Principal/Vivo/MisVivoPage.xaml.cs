using NordeTro.ViewModels.MasterPrincipal.Vivo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.Vivo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MisVivoPage : ContentPage
    {
        /// <summary>
        /// The live classes of the given branch; its date picker hands today to the view model
        /// first.
        /// </summary>
        public MisVivoPage(string sede)
        {
            InitializeComponent();
            BindingContext = new VivoPageViewModel(sede);
        }
    }
}
