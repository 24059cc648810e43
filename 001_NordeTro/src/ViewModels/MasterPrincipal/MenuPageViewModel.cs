using Newtonsoft.Json;
using NordeTro.Costantes;
using NordeTro.DbLocal;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using NordeTro.ViewModels.MasterPrincipal.Agenda;
using NordeTro.ViewModels.MasterPrincipal.Gym;
using NordeTro.ViewModels.MasterPrincipal.Nutricion;
using NordeTro.ViewModels.MasterPrincipal.Reservas;
using NordeTro.ViewModels.MasterPrincipal.Trainer;
using NordeTro.Views.Principal;
using NordeTro.Views.Principal.Agenda;
using NordeTro.Views.Principal.Landing;
using NordeTro.Views.Principal.Nutricion;
using NordeTro.Views.Principal.Reservas;
using NordeTro.Views.Principal.Trainer;
using NordeTro.ViewModels.MasterPrincipal.ControlFit;
using NordeTro.ViewModels.MasterPrincipal.PanelControl;
using NordeTro.ViewModels.MasterPrincipal.Vivo;
using NordeTro.Views.Principal.ControlFit;
using NordeTro.Views.Principal.PanelControl;
using NordeTro.Views.Principal.Vivo;
using Plugin.DeviceInfo;
using System.Dynamic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NordeTro.ViewModels.MasterPrincipal
{
    /// <summary>
    /// Holds no state or commands. A view bound to it gets only what BindableBase provides.
    /// OnSelectedMenu has an empty body and nothing in this class calls it.
    /// </summary>
    public class MenuPageViewModel : BindableBase
    {
        void OnSelectedMenu()
        {
        }

        public MenuPageViewModel()
        {
        }
    }
}
