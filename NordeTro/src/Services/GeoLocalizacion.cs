/*
 * Sends the device's last known position to the server with a menu identifier, showing a progress
 * dialog while it runs. Location, permission and request errors are all swallowed, so callers get
 * no signal whether anything was sent. The user's client and id come from the local database
 * before the request.
 */
using NordeTro.Dependency;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.ViewModels.Base;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NordeTro.Services
{
    public class GeoLocalizacion : BindableBase
    {
        public async Task Localizacion(string punto)
        {
            ServiceClient client = new ServiceClient();
            DependencyService.Get<IProgressDialog>().ProgressDialogShow();
            NordeTro.DbLocal.DbContext dbContex = new NordeTro.DbLocal.DbContext();
            UsuarioModel user = dbContex.GetUsuario();

            try
            {
                // Reads the cached last known position rather than a fresh fix, so it returns
                // quickly but may be null, in which case nothing is sent.
                var location = await Geolocation.GetLastKnownLocationAsync();
                if (location != null)
                {
                    // InvariantCulture keeps the decimal separator a dot, e.g. -34.6 rather than
                    // -34,6 on a Spanish-locale device. The reply is discarded; punto names the
                    // menu, as ExperienciasPageViewModel passes "6".
                    await client.GetListAllWithParam<RegistraUbicacion>(Configuration.BaseUrl, $"pnl/api/ws_geolocalizacion?client={user.Client}&socio={user.IdUser}&lat={location.Latitude.ToString(CultureInfo.InvariantCulture)}&lng={location.Longitude.ToString(CultureInfo.InvariantCulture)}&menu={punto}");
                }
            }
            catch (FeatureNotSupportedException)
            {
            }
            catch (FeatureNotEnabledException)
            {
            }
            catch (PermissionException)
            {
            }
            catch (Exception)
            {
                // Unable to get location
            }
            // Hidden whether or not a position was sent, so the dialog never stays on screen.
            DependencyService.Get<IProgressDialog>().ProgressDialogHide();
        }
    }
}
