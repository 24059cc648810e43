/*
 * Shows the member's credential card: it fetches the membership data for the stored member's DNI
 * and combines it with the logo and colours saved in the local user record. The constructor starts
 * the load without waiting, so the bound values fill in only once the reply arrives. Two
 * visibility flags choose between the contract view and the no-contract view.
 */
using System;
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.MisBeneficios
{
    public class CredencialViewModel : BindableBase
    {
        #region VARIABLES    
        public ContratosModel Contratos { get { return contratos; } set { SetProperty(ref contratos, value); } }
        ContratosModel contratos;
        public bool IsVisibleContratos { get { return isVisibleContratos; } set { SetProperty(ref isVisibleContratos, value); } }
        bool isVisibleContratos;
        public bool IsVisibleNoContratos { get { return isVisibleNoContratos; } set { SetProperty(ref isVisibleNoContratos, value); } }
        bool isVisibleNoContratos;
        public ImageSource Logo { get { return logo; } set { SetProperty(ref logo, value); } }
        ImageSource logo;
        public ImageSource Imagen { get { return imagen; } set { SetProperty(ref imagen, value); } }
        ImageSource imagen;
        public string Dni { get { return dni; } set { SetProperty(ref dni, value); } }
        string dni;
        public string Color { get { return color; } set { SetProperty(ref color, value); } }
        string color;
        public string ColorCarnet { get { return colorcarnet; } set { SetProperty(ref colorcarnet, value); } }
        string colorcarnet;
        public string ColorTexto { get { return colortexto; } set { SetProperty(ref colortexto, value); } }
        string colortexto;
        #endregion
        #region CONSTRUCTOR
        public CredencialViewModel()
        {
            LoadCredencial();
        }
        #endregion
        #region METODOS
        async void LoadCredencial()
        {
            try
            {
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                ServiceClient serviceClient = new ServiceClient();
                DbContext db = new DbContext();
                // The stored user supplies the query values (client and DNI) and, further down,
                // the displayed DNI, logo and colours.
                UsuarioModel user = db.GetUsuario();
                var response = await serviceClient.GetListAllWithParam<ContratosModel>(Configuration.BaseUrl,
               $"pnl/api/get_membresias_socioApp?client={user.Client}&socio={user.DNI}");
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                // The contract's details show only when the member has one; else "no current
                // activities" does.
                IsVisibleContratos = !string.IsNullOrEmpty(response?.Contrato);
                // Set before the null check, so a null reply shows the no-contract view as well as
                // the error message.
                IsVisibleNoContratos = !IsVisibleContratos;
                if (response != null)
                {
                    Contratos = response;
                    this.Dni = user.DNI;
                    // A photo of the literal "default" is not decoded, leaving Imagen unset so no
                    // photo appears.
                    if (response.Photo != "default")
                    {
                        this.Imagen = ImageConvert.ConvertToBase(response.Photo);
                    }
                    // Logo and colours come from the local user record, not from the reply.
                    this.Logo = ImageConvert.ConvertToBase(user.Beneficio_Logo);
                    this.Color = user.Beneficio_Color;
                    this.ColorCarnet = user.Beneficio_Color_Carnet;
                    this.ColorTexto = user.Beneficio_Color_Texto;
                }
                else
                {
                    App.MessageError("No se pudo encontrar el contrato");
                }
            }
            catch (Exception)
            {
                // If the request throws, neither visibility flag has been set, so both stay false
                // and neither view shows.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                App.MessageError("No se pudo cargar la vista");
            }

        }
        #endregion
    }
}
