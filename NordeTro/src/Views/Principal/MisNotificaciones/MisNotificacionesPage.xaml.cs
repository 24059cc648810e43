/*
 * Code-behind that loads the notifications page layout and binds it to a new notifications view
 * model.
 */
using NordeTro.ViewModels.MasterPrincipal.Notificaciones;
using Xamarin.Forms;

namespace NordeTro.Views.Principal.MisNotificaciones
{
    public partial class MisNotificacionesPage : ContentPage
    {
        public MisNotificacionesPage()
        {
            InitializeComponent();

            // Each page instance gets its own view model instance.
            BindingContext = new NotificacionesViewModel();
        }
    }
}
