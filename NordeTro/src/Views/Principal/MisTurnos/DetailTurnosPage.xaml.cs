/*
 * Loads the page's XAML layout, then binds it to a view model built from the passed id and date
 * string.
 */
using Xamarin.Forms;
using NordeTro.ViewModels.MasterPrincipal.Turnos;

namespace NordeTro.Views.Principal.MisTurnos
{
    public partial class DetailTurnosPage : ContentPage
    {
        public DetailTurnosPage(string Id, string turnoFecha)
        {
            InitializeComponent();
            // Bindings declared in the XAML resolve against this view model once it is assigned
            // here.
            BindingContext = new DetailTurnosPageLayoutViewModel(Id, turnoFecha);
        }
    }
}
