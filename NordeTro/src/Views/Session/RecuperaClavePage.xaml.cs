/*
 * Code-behind for a compiled XAML page that builds its controls, then binds them to a new view
 * model.
 */
using NordeTro.ViewModels.Session;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Session
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecuperaClavePage : ContentPage
    {
        public RecuperaClavePage()
        {
            InitializeComponent();
            // Each page instance gets its own view model, so no state carries over between visits.
            BindingContext = new RecuperaClavePageViewModel();
        }
    }
}
