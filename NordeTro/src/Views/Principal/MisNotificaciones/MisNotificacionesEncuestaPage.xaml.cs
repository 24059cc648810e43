using NordeTro.ViewModels.MasterPrincipal.Notificaciones;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.MisNotificaciones
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MisNotificacionesEncuestaPage : ContentPage
    {
        /// <summary>
        /// The automatic survey of a notification's event; the view model loads and sends it.
        /// </summary>
        public MisNotificacionesEncuestaPage(string Evento)
        {
            InitializeComponent();
            BindingContext = new NotificacionesEncuestaViewModel(Evento);
        }
    }
}
