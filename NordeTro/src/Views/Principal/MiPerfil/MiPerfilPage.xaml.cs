/*
 * Page that loads its XAML layout and binds it to a PerfilViewModel.
 */
using Xamarin.Forms;
using NordeTro.ViewModels.MasterPrincipal.Perfil;
namespace NordeTro.Views.Principal.MiPerfil
{
    public partial class MiPerfilPage : ContentPage
    {
        public MiPerfilPage()
        {
            InitializeComponent();
            // Each new page gets its own view model instance.
            BindingContext = new PerfilViewModel();
        }
    }
}
