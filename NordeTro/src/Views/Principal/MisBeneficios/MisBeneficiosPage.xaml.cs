/*
 * Xamarin.Forms page that loads its compiled XAML layout, then binds it to a new view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NordeTro.ViewModels.MasterPrincipal.MisBeneficios;
using ImageCircle.Forms.Plugin.Abstractions;
using NordeTro.Controls;

namespace NordeTro.Views.Principal.MisBeneficios
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MisBeneficiosPage : ContentPage
    {
        public MisBeneficiosPage()
        {
            InitializeComponent();
            // Each page instance creates its own view model, so no view-model state is shared
            // between pages.
            BindingContext = new MisBeneficiosPageViewModel();
        }
    }
}
