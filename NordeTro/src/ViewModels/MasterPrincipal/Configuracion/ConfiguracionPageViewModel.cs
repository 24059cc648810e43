/*
 * Shows and changes whether this device gets push notifications for the stored member. The
 * constructor starts LoadConfiguracion, which asks ws_configuracion for the member's setting;
 * after that, each change the member makes to IsToggled calls RegistrarToken, which sends
 * ws_registro_token with the registration kept in DbContext or with empty values. Both calls read
 * Client and IdUser of the stored member, so a member must be logged in.
 */
using System;
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using Plugin.DeviceInfo;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.Configuracion
{
    /// <summary>
    /// The notifications switch. It shows whether the server holds a push token for the member;
    /// switching it registers the stored token again, or clears it.
    /// </summary>
    public class ConfiguracionPageViewModel : BindableBase
    {
        bool isToggled;
        public bool IsToggled
        {
            get { return isToggled; }
            set
            {
                // RegistrarToken runs only when SetProperty reports a change, so setting the same
                // value again sends no second request.
                if (SetProperty(ref isToggled, value))
                {
                    RegistrarToken(value);
                }
            }
        }

        public ConfiguracionPageViewModel()
        {
            LoadConfiguracion();
        }

        /// <summary>
        /// Sets the field, not the property, so showing the stored state sends nothing.
        /// </summary>
        async void LoadConfiguracion()
        {
            try
            {
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                ServiceClient client = new ServiceClient();
                DbContext db = new DbContext();
                UsuarioModel usuario = db.GetUsuario();
                // With no stored member, usuario is null and reading Client throws, which the
                // catch turns into the same message.
                var response = await client.GetListAllWithParam<ConfiguracionModel>(Configuration.BaseUrl, $"pnl/spapp/ws_configuracion?client={usuario.Client}&socio={usuario.IdUser}");
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                if (response != null)
                {
                    // Any non-empty token on the server counts as on; a null or empty one leaves
                    // the switch off.
                    isToggled = !string.IsNullOrEmpty(response.Token);
                    OnPropertyChanged(nameof(IsToggled));
                }
                else
                {
                    App.MessageError("No se pudo cargar la configuracion");
                }
            }
            catch (Exception)
            {
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                App.MessageError("No se pudo cargar la configuracion");
            }
        }

        /// <summary>
        /// The same registration as at login, with empty player and token when switched off.
        /// </summary>
        async void RegistrarToken(bool activar)
        {
            try
            {
                DbContext db = new DbContext();
                ServiceClient client = new ServiceClient();
                var usuario = db.GetUsuario();
                var Token = db.GetToken();
                var plataforma = CrossDeviceInfo.Current;
                // The platform's two-letter country code, sent as pais with the platform, OS
                // version and app version from CrossDeviceInfo.
                var Pais = DependencyService.Get<IFilePath>().GetLenguages();
                // Turning on sends the PlayerID and Token read from DbContext, so it needs a
                // registration the platform has already stored.
                string player = activar ? Token.PlayerID : string.Empty;
                string token = activar ? Token.Token : string.Empty;
                var response = await client.GetListAllWithParam<ResponseModel>(Configuration.BaseUrl, string.Format("pnl/spapp/ws_registro_token?" +
                                    "client={0}&socio={1}&player={2}&token={3}&" +
                                    "plataforma={4}&version={5}&pais={6}&versapp={7}&proyectid=PROJECT_ID_PLACEHOLDER&proyectid_version={8}", usuario.Client, usuario.IdUser, player, token, plataforma.Platform, plataforma.Version, Pais, plataforma.AppVersion, 3));
                // A missing reply shows a connection message, any status other than 200 shows the
                // server's Mensaje; the switch is not moved back either way.
                if (response == null || response.StatusCode != 200)
                {
                    App.MessageError(response?.Mensaje ?? "Verifique su conexion a internet");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
