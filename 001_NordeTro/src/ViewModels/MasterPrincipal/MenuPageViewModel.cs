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
