/*
 * Builds the side menu's fifteen entries and turns a tap on one into navigation. ItemClickCommand
 * casts the tapped item and hands it to OnSelectedMenu, which maps the entry's id to a page. That
 * page becomes the new detail of the shared App.MasterPageDetail, so that master-detail page must
 * already be set up when an entry is tapped. The logout entry instead replaces the whole
 * application page.
 */
using Newtonsoft.Json;
using NordeTro.DbLocal;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using NordeTro.Views.Principal;
using NordeTro.ViewModels.MasterPrincipal.Vivo;
using NordeTro.Views.Principal.Vivo;
using Plugin.DeviceInfo;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using System.Collections.ObjectModel;
using System.Windows.Input;
using NordeTro.Views.MasterPrincipal;
using NordeTro.Views.Principal.Contacto;
using NordeTro.Views.Principal.MiConfiguarion;
using NordeTro.Views.Principal.MiPerfil;
using NordeTro.Views.Principal.MisBeneficios;
using NordeTro.Views.Principal.MisContratos;
using NordeTro.Views.Principal.MisIndicadores;
using NordeTro.Views.Principal.MisNotificaciones;
using NordeTro.Views.Principal.MisPlanes;
using NordeTro.Views.Principal.MisReservas;
using NordeTro.Views.Principal.MisTurnos;
using NordeTro.Views.Principal.OnDemand;
using NordeTro.Views.Session;

namespace NordeTro.ViewModels.MasterPrincipal
{
    /// <summary>
    /// The side menu. Each entry opens its page as the new detail and closes the menu; "Salir"
    /// forgets the stored member and goes back to login.
    /// </summary>
    public class MenuPageViewModel : BindableBase
    {
        public ObservableCollection<MenuLateral> ListMenu { get; set; }

        /// <summary>
        /// A new Command is built on every read. An item that is not a MenuLateral arrives as null
        /// and is ignored further down.
        /// </summary>
        public ICommand ItemClickCommand
        {
            get
            {
                return new Command((item) =>
                {
                    var menu = item as MenuLateral;
                    OnSelectedMenu(menu);
                });
            }
        }

        void OnSelectedMenu(MenuLateral menu)
        {
            // A null entry changes nothing, so the current detail and the menu state stay as they
            // are.
            if (menu == null)
            {
                return;
            }
            Page page = null;
            // Each id here must match an entry built in the constructor. Changing an id on one
            // side only makes that entry open a different page.
            switch (menu.id)
            {
                case 1: page = new MisBeneficiosPage(); break;
                case 2: page = new MiPerfilPage(); break;
                case 3: page = new SedesTurnosPage(); break;
                case 4: page = new MisReservasPage(); break;
                case 5: page = new MisContratosPage(); break;
                case 6: page = new MisExperecienciasPage(); break;
                case 7: page = new MisNotificacionesPage(); break;
                // Ids 8 and 9 share one page class and differ only in the argument, so "Mis
                // Planes" passes "1" and "WOD" passes "2".
                case 8: page = new MiPlanPage("1"); break;
                case 9: page = new MiPlanPage("2"); break;
                case 10: page = new TipoClasesPage(); break;
                case 11: page = new SedesVivoPage(); break;
                case 12: page = new SedesIndicadoresPage(); break;
                case 13: page = new ContactoPage(); break;
                case 14: page = new MiConfiguracionPage(); break;
                // The stored user is deleted before login is shown, so the next start has no
                // remembered member. The return skips the detail update below, because the
                // master-detail page is replaced as a whole.
                case 15:
                    DbContext db = new DbContext();
                    db.DeleteUsuario();
                    Application.Current.MainPage = new LoginPage();
                    return;
            }
            // Every tap wraps the page in a fresh NavigationPage, so any pages pushed on the
            // previous detail, such as a branch's classes, are dropped. The bar colours are set
            // again each time.
            App.MasterPageDetail.Detail = new NavigationPage(page) { BarBackgroundColor = Color.Black, BarTextColor = Color.White };
            // Setting IsPresented to false closes the menu pane so the new detail is visible.
            App.MasterPageDetail.IsPresented = false;
        }

        /// <summary>
        /// The ids 3, 6 and 7 are also the menu codes that the location reports send.
        /// </summary>
        public MenuPageViewModel()
        {
            // The order of this collection is the order shown in the menu. The ids do not depend
            // on position, so entries can be reordered without touching OnSelectedMenu.
            ListMenu = new ObservableCollection<MenuLateral>
            {
                new MenuLateral { id = 1, TitleMenu = "Mis Beneficios", ImageMenu = "credencial.png" },
                new MenuLateral { id = 2, TitleMenu = "Mi Perfil", ImageMenu = "profile.png" },
                new MenuLateral { id = 3, TitleMenu = "Turnos", ImageMenu = "turnos.png" },
                new MenuLateral { id = 4, TitleMenu = "Mis Reservas", ImageMenu = "reloj.png" },
                new MenuLateral { id = 5, TitleMenu = "Mis Contratos", ImageMenu = "membership.png" },
                new MenuLateral { id = 6, TitleMenu = "Mis Experiencias", ImageMenu = "experiencia.png" },
                new MenuLateral { id = 7, TitleMenu = "Notificaciones", ImageMenu = "mensajes.png" },
                new MenuLateral { id = 8, TitleMenu = "Mis Planes", ImageMenu = "planes.png" },
                new MenuLateral { id = 9, TitleMenu = "WOD", ImageMenu = "wod.png" },
                new MenuLateral { id = 10, TitleMenu = "On Demand", ImageMenu = "ondemand.png" },
                new MenuLateral { id = 11, TitleMenu = "Clases en Vivo", ImageMenu = "vivo.png" },
                new MenuLateral { id = 12, TitleMenu = "Indicadores", ImageMenu = "indicadores.png" },
                new MenuLateral { id = 13, TitleMenu = "Contacto", ImageMenu = "Contacto.png" },
                new MenuLateral { id = 14, TitleMenu = "Configuración", ImageMenu = "config.png" },
                new MenuLateral { id = 15, TitleMenu = "Salir", ImageMenu = "salir.png" }
            };
        }
    }
}
