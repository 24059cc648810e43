using NordeTro.ViewModels.MasterPrincipal.MisReservas;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.MisReservas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MisReservasEncuestaPage : ContentPage
    {
        /// <summary>
        /// Rating of one booked class; the ids go unchanged to the view model.
        /// </summary>
        public MisReservasEncuestaPage(string Id, string IdReserva, string Descripcion_concepto)
        {
            InitializeComponent();
            BindingContext = new ReservasEncuestaPageViewModel(Id, IdReserva, Descripcion_concepto);
        }
    }
}
