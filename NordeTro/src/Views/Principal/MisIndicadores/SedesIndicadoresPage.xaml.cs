/*
 * Builds a compiled-XAML Xamarin.Forms page and binds its layout to a new
 * SedesIndicadoresPageViewModel.
 */
using NordeTro.Controls;
using NordeTro.ViewModels.MasterPrincipal.Indicadores;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.MisIndicadores
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SedesIndicadoresPage : ContentPage
    {
    public SedesIndicadoresPage()
    {
        InitializeComponent();

        // Each page instance gets its own view model, and the XAML bindings resolve against it
        // once assigned.
        BindingContext = new SedesIndicadoresPageViewModel();

    }
    }
}
