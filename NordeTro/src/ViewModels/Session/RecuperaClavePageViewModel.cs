/*
 * Password-reset form. It requires Usuario, then Documento, and flags the first empty one. It
 * sends both, escaped, to the reset endpoint and returns to LoginPage when the reply's StatusCode
 * is "200". Otherwise it shows the server's message, and a null reply is reported as a connection
 * problem. Cancel returns to LoginPage without sending anything.
 */
using Newtonsoft.Json;
using NordeTro.Dependency;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.Views.Session;
using System;
using System.Net.Http;
using System.Windows.Input;
using NordeTro.ViewModels.Base;
using Xamarin.Forms;

namespace NordeTro.ViewModels.Session
{
    public class RecuperaClavePageViewModel : BindableBase
    {
        private string usuario;
        public string Usuario
        {
            get { return usuario; }
            set { SetProperty(ref usuario, value); }
        }

        private string documento;
        public string Documento
        {
            get { return documento; }
            set { SetProperty(ref documento, value); }
        }

        private bool isUsuario;
        public bool IsUsuario
        {
            get { return isUsuario; }
            set { SetProperty(ref isUsuario, value); }
        }

        private bool isDocumento;
        public bool IsDocumento
        {
            get { return isDocumento; }
            set { SetProperty(ref isDocumento, value); }
        }

        public RecuperaClavePageViewModel()
        {
            // Both flags start false so neither field shows as missing before the first attempt.
            IsUsuario = false;
            IsDocumento = false;
            EnviarCommand = new Command(EnviarCommandExecuted);
            CancelarCommand = new Command(CancelarCommandExecuted);
        }

        public ICommand EnviarCommand { get; set; }
        public ICommand CancelarCommand { get; set; }

        async void EnviarCommandExecuted()
        {
            // Usuario is checked first: if it is empty, only IsUsuario is set, whatever Documento
            // holds.
            if (!string.IsNullOrEmpty(Usuario))
            {
                if (!string.IsNullOrEmpty(Documento))
                {
                    ServiceClient service = new ServiceClient();
                    // Clears both markers once both fields are filled, before the request goes
                    // out.
                    IsUsuario = false;
                    IsDocumento = false;
                    DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                    // The Usuario field is sent as the email parameter and Documento as dni, both
                    // escaped.
                    string url = "pnl/spapp/ws_resetpass?client=CLIENT_ID_PLACEHOLDER&email=" + Uri.EscapeDataString(Usuario) + "&dni=" + Uri.EscapeDataString(Documento);                                
                    // The reply is read as a UsuarioModel, whose StatusCode is a string and whose
                    // Mensaje carries the server's text.
                    var response = await service.GetListAllWithParam<UsuarioModel>(Configuration.BaseUrl, url);
                    DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                    if (response != null)
                    {
                        // This is a string comparison, so a status of "201" or " 200" counts as
                        // failure and shows Mensaje.
                        if (response.StatusCode == "200")
                        {
                            // On success it goes straight back to login with no confirmation
                            // message.
                            Application.Current.MainPage = new LoginPage();
                        }
                        else
                        {                            
                            App.MessageError(response.Mensaje);
                        }
                    }
                    else
                    {
                        App.MessageError("Verifique su conexion a internet");
                    }
                }
                else
                {
                    IsUsuario = false;
                    IsDocumento = true;
                }
            }
            else
            {
                IsUsuario = true;
                IsDocumento = false;
            }
        }

        void CancelarCommandExecuted()
        {
            Application.Current.MainPage = new LoginPage();
        }
    }
}
