/*
 * Shown after a login by document: it fetches every member account tied to that document and lists
 * them with their logos. Tapping one makes it the stored local user, with the remember flag from
 * the login screen. It then starts push-token registration and swaps the main page for MasterPage.
 * Refreshing repeats the fetch for the same document.
 */
using Newtonsoft.Json;
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using NordeTro.Views.Principal;
using Plugin.DeviceInfo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordeTro.ViewModels.Session
{
    public class LoginSeleccionViewModel : BindableBase
    {
        bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }
        /// <summary>
        /// Holds the login screen's remember choice until a user is picked; Insert writes it as
        /// IsRemember.
        /// </summary>
        bool isToggle;
        ObservableCollection<UsuarioModel> listReservas;
        public ObservableCollection<UsuarioModel> ListReservas
        {
            get { return listReservas; }
            set { SetProperty(ref listReservas, value); }
        }
        public LoginSeleccionViewModel(string Documento, bool IsToggle)
        {
            isToggle = IsToggle;
            LoadUsuarios(Documento);
            // The lambda captures the same Documento, so every refresh queries the document given
            // at construction.
            IsBusyCommand = new Command(() => LoadUsuarios(Documento));
        }
        public ICommand IsBusyCommand { get; set; }
        public ICommand ItemClickCommand
        {
            get
            {
                return new Command((item) =>
                {
                    var d = item as UsuarioModel;
                    OnTapSelectedUsuario(d);
                });
            }
        }
        private async void LoadUsuarios(string Documento)
        {
            try
            {
                IsBusy = true;
                // A fresh collection per load discards entries from any earlier run.
                ListReservas = new ObservableCollection<UsuarioModel>();
                ServiceClient client = new ServiceClient();
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                // A null Documento is sent as empty; the value is escaped, so "12 345" becomes
                // "12%20345".
                string url = "pnl/spapp/socio_multisedes?client=CLIENT_ID_PLACEHOLDER&dni=" + Uri.EscapeDataString(Documento ?? string.Empty);
                var response = await client.GetListAllWithParam<List<UsuarioModel>>(Configuration.BaseUrl, url);
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                // A null response shows the error; an empty list leaves the view blank with no
                // message.
                if (response != null)
                {
                    if (response.Count > 0)
                    {
                        foreach (var d in response)
                        {
                            d.ImageConvert = ImageConvert.ConvertToBase(d.Logo);
                            ListReservas.Add(d);
                        }
                    }
                }
                else
                {
                    App.MessageError("No se pudo cargar la vista");
                }
                IsBusy = false;
            }
            catch (Exception)
            {
                // Hides the dialog again in case the exception came before the normal hide.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBusy = false;
                App.MessageError("No se pudo cargar la vista");
            }
        }

        /// <summary>
        /// Insert must run before RegistrarToken, because RegistrarToken reads the user back from the local
        /// database. RegistrarToken is not awaited, so the main page opens before registration finishes.
        /// </summary>
        void OnTapSelectedUsuario(UsuarioModel SelectedUsuario)
        {
            try
            {
                if (SelectedUsuario != null)
                {
                    Insert(SelectedUsuario, isToggle);
                    RegistrarToken();
                    // Replacing MainPage discards this page and its view model, so nothing here
                    // runs afterwards except the pending RegistrarToken.
                    Application.Current.MainPage = new MasterPage();
                }
            }
            catch (Exception)
            {
            }
        }

        void Insert(UsuarioModel usuario, bool IsToggled)
        {
            DbContext db = new DbContext();
            // Clears the stored user before inserting the chosen one, so later GetUsuario calls
            // return this selection.
            db.DeleteUsuario();
            usuario.IsRemember = IsToggled;
            db.Insertusuario(usuario);
        }

        /// <summary>
        /// Sends the stored user's client and id together with the stored player id and token, the
        /// device platform, OS and app versions, and the language value from IFilePath. The
        /// returned int is ignored.
        /// </summary>
        async void RegistrarToken()
        {
            try
            {
                DbContext db = new DbContext();
                ServiceClient client = new ServiceClient();
                var usuario = db.GetUsuario();
                var Token = db.GetToken();
                var plataforma = CrossDeviceInfo.Current;
                var Pais = DependencyService.Get<IFilePath>().GetLenguages();
                // Any exception in this method is swallowed, including a null user or token, so
                // login continues even if registration fails. The last format argument is the
                // literal 3, sent as proyectid_version.
                await client.GetListAllWithParam<int>(Configuration.BaseUrl, string.Format("pnl/spapp/ws_registro_token?" +
                                    "client={0}&socio={1}&player={2}&token={3}&" +
                                    "plataforma={4}&version={5}&pais={6}&versapp={7}&proyectid=PROJECT_ID_PLACEHOLDER&proyectid_version={8}", usuario.Client, usuario.IdUser, Token.PlayerID, Token.Token, plataforma.Platform, plataforma.Version, Pais, plataforma.AppVersion,3));
            }
            catch (Exception)
            {
            }
        }
    }
}
