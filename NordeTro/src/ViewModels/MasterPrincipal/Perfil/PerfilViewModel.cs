/*
 * Fetches the stored member's profile from ws_perfil when the view model is built and exposes it
 * as Perfil, with the decoded photo as Imagen. Perfil is set before the photo is decoded, so the
 * profile text can show even when decoding fails.
 */
using System;
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.Perfil
{
    /// <summary>
    /// The member's profile from the server, with its photo unless the server says "default".
    /// </summary>
    public class PerfilViewModel : BindableBase
    {
        public PerfilModel Perfil { get { return perfil; } set { SetProperty(ref perfil, value); } }
        PerfilModel perfil;
        public ImageSource Imagen { get { return imagen; } set { SetProperty(ref imagen, value); } }
        ImageSource imagen;

        public PerfilViewModel()
        {
            LoadPerfil();
        }

        async void LoadPerfil()
        {
            try
            {
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                ServiceClient serviceClient = new ServiceClient();
                DbContext db = new DbContext();
                UsuarioModel user = db.GetUsuario();
                var response = await serviceClient.GetListAllWithParam<PerfilModel>(Configuration.BaseUrl,
               $"pnl/spapp/ws_perfil?client={user.Client}&socio={user.IdUser}");
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                if (response != null)
                {
                    Perfil = response;
                    // A null or empty Photo also leaves Imagen null, since ConvertToBase returns
                    // null for it; "default" skips decoding altogether.
                    if (response.Photo != "default")
                    {
                        Imagen = ImageConvert.ConvertToBase(response.Photo);
                    }
                }
                else
                {
                    App.MessageError("No se pudo cargar el perfil");
                }
            }
            catch (Exception)
            {
                // Text that is not valid base64 throws after Perfil is already set, so the profile
                // text stays while this error shows; a missing stored member also ends up here.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                App.MessageError("No se pudo cargar el perfil");
            }
        }
    }
}
