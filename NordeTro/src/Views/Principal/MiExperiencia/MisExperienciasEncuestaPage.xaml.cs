using NordeTro.ViewModels.MasterPrincipal.Experiencia;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.MiExperiencia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MisExperienciasEncuestaPage : ContentPage
    {
        /// <summary>
        /// The survey's title, answers and the vote come from the view model.
        /// </summary>
        public MisExperienciasEncuestaPage(string IdEncuesta)
        {
            InitializeComponent();
            BindingContext = new ExperienciaEncuestaPageViewModel(IdEncuesta);
        }
    }
}
