/*
 * Builds AsistenciaPage from its XAML, compiled at build time, and gives each page a new
 * AsistenciaPageViewModel as its binding context.
 */
namespace NordeTro.Views.Session
{
    using NordeTro.ViewModels.Session;
    using Xamarin.Forms;

    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AsistenciaPage : ContentPage
    {
        public AsistenciaPage()
        {
            InitializeComponent();

            // Each page instance gets its own view model, so two open pages never share binding
            // state.
            this.BindingContext = new AsistenciaPageViewModel();
        }
    }
}
