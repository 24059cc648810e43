using NordeTro.DbLocal;
using NordeTro.Models;
using NordeTro.Views.Principal;
using NordeTro.Views.Session;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// Screen size in device-independent units, set by the platform before the app starts.
        /// </summary>
        public static int Alto;
        public static int Ancho;

        /// <summary>
        /// The main page with the side menu; its Detail is the navigation every menu entry pushes
        /// onto. Set by MasterPage when it is created.
        /// </summary>
        public static MasterDetailPage MasterPageDetail;

        /// <summary>
        /// Opens on the main page for a stored member who chose "remember me", else on login.
        /// </summary>
        public App()
        {
            InitializeComponent();

            DbContext db = new DbContext();
            UsuarioModel usuario = db.GetUsuario();
            if (usuario != null && usuario.IsRemember)
            {
                MainPage = new MasterPage();
            }
            else
            {
                MainPage = new LoginPage();
            }
        }

        public static void MessageError(string mensaje)
        {
            Current.MainPage.DisplayAlert("Error", mensaje, "Aceptar");
        }

        public static void MessageSuccess(string mensaje)
        {
            Current.MainPage.DisplayAlert("NordeTro", mensaje, "Aceptar");
        }
    }
}
