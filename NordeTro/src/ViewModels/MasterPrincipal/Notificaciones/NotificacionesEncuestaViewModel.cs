/*
 * Answers an automatic survey that a notification event opened. LoadPicker fetches the event's
 * answer options into ListaPicker and Titulo. EncuestaCommandExecuted posts the selected option
 * with the member id, the escaped comment and the locally stored token. On a 200 status it shows
 * the server message and disables the rate button instead of leaving the page. ResponseMessage
 * maps the status_code and mensaje JSON fields that this class and the booking survey view model
 * read.
 */
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.Views.Principal.MisReservas;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.Notificaciones
{
    public class NotificacionesEncuestaViewModel : Base.BindableBase
    {
        #region Properties
        /// <summary>
        /// Holds the event id: LoadPicker sends it as evento, and the answer request sends it as
        /// idEncuesta.
        /// </summary>
        private string iDEncuesta;

        public Picker Respuesta { get; set; }

        /// <summary>
        /// A plain auto-property, so the command raises its change notification by hand after
        /// clearing it.
        /// </summary>
        public bool btnValorarIsEnabled { get; set; } = true;

        public string Titulo
        {
            get { return _titulo; }
            set { SetProperty(ref _titulo, value); }
        }
        public string _titulo;

        public string Comentario
        {
            get { return comentario; }
            set { SetProperty(ref comentario, value); }
        }
        private string comentario;
        public bool IsBussy
        {
            get { return isBussy; }
            set { SetProperty(ref isBussy, value); }
        }
        private bool isBussy;
        /// <summary>
        /// Has no setter notification; LoadPicker raises PropertyChanged for it after the list is
        /// filled.
        /// </summary>
        public List<PickerCustom> ListaPicker { get; set; }

        public DetailTurnosModel Detail
        {
            get { return detail; }
            set { SetProperty(ref detail, value); }
        }
        private DetailTurnosModel detail;

        //--- Visibilidad
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { SetProperty(ref isEnabled, value); }
        }
        private bool isEnabled;
        //--- Visibilidad

        public PickerCustom SelectedPicker
        {
            get { return _selectedPicker; }
            set { SetProperty(ref _selectedPicker, value); }
        }
        private PickerCustom _selectedPicker;


        #endregion
        /// <summary>
        /// LoadPicker is async void and not awaited, so the options load after construction
        /// finishes.
        /// </summary>
        public NotificacionesEncuestaViewModel(string IdEncuesta)
        {
            iDEncuesta = IdEncuesta;
            LoadPicker();


            EncuestaCommand = new Command(EncuestaCommandExecuted);

        }
        #region Methods
        /// <summary>
        /// Each item's Idrespuesta becomes the option Key, and that Key is what
        /// EncuestaCommandExecuted posts as respuesta.
        /// </summary>
        private async void LoadPicker()
        {
            try
            {
                IsBussy = true;

                ServiceClient _serviceClient = new ServiceClient();
                DbContext db = new DbContext();
                UsuarioModel User = db.GetUsuario();

                    DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                    // The client and event id are concatenated into the query without escaping.
                    var ListEncuesta = await _serviceClient.GetListAllWithParam<List<NotificacionesEncuestaModel>>(Configuration.BaseUrl, "pnl/spapp/ws_encuestas_automaticas?client=" + User.Client + "&evento=" + iDEncuesta);

                    DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                    IsBussy = false;
                
                

                // A new list on each load, so earlier options are dropped.
                ListaPicker = new List<PickerCustom>();

                if (ListEncuesta != null && ListEncuesta.Count > 0)
                {
                    foreach (var item in ListEncuesta)
                    {
                        // Overwritten for each item, so the last item's title is the one that
                        // remains.
                        Titulo = item.Titulo;
                        // int.Parse throws on a non-numeric Idrespuesta. The catch then skips the
                        // OnPropertyChanged below and says the view could not load.
                        ListaPicker.Add(new PickerCustom
                        {
                            Key = int.Parse(item.Idrespuesta),
                            Value = item.Respuesta
                        });
                    }
                }
                else if (ListEncuesta == null)
                {
                    // An empty list gives no message and an empty picker; only a null reply is
                    // reported.
                    App.MessageError("No se pudo cargar la vista");
                }
                OnPropertyChanged("ListaPicker");
            }
            catch (Exception)
            {
                // Hides any dialog the try block left open, then reports the failure.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBussy = false;
                App.MessageError("No se pudo cargar la vista");
            }
        }
        #endregion

        #region CMD Valorar
        public ICommand EncuestaCommand { get; set; }


        #region MethodsCMD

        /// <summary>
        /// Requires a selection, then posts the answer. Success disables the button and keeps the
        /// page open.
        /// </summary>
        private async void EncuestaCommandExecuted()
        {
            try
            {
                if (_selectedPicker == null)
                {
                    App.MessageError("Debe seleccionar una opción");
                    return;
                }
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                DbContext db = new DbContext();
                UsuarioModel User = db.GetUsuario();
                // The token row read from the local database; its Token value is the last
                // parameter of the request.
                TableToken Token = db.GetToken();

                ServiceClient _serviceClient = new ServiceClient();

                // The comment is escaped and sent together with the locally stored token.
                var Respond = await _serviceClient.GetListAllWithParam<ResponseMessage>(Configuration.BaseUrl, string.Format("pnl/spapp/ws_encuestas_valoraciones?client={0}&idEncuesta={1}&respuesta={2}&socio={3}&comentarios={4}&token={5}", User.Client, iDEncuesta, _selectedPicker.Key, User.IdUser, Uri.EscapeDataString(comentario ?? string.Empty), Token.Token));

                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                // A null reply fails this check and falls through to the connection message.
                if (Respond?.StatusCode == 200)
                {


                    // Shows the server's own message text on success.
                    App.MessageSuccess(Respond.Mensaje);

                    // Marks the survey as answered.
                    btnValorarIsEnabled = false;
                    OnPropertyChanged(nameof(btnValorarIsEnabled));
                }
                else
                {
                    App.MessageError(Respond?.Mensaje ?? "Verifique su conexion a internet");
                }

            }
            catch (Exception)
            {
                // Exceptions only hide the dialog; the user sees no message.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
            }
        }


        #endregion
        #endregion
    }
    /// <summary>
    /// Reply shape for the answer endpoints: a numeric status code and a message that is shown to
    /// the user.
    /// </summary>
    public class ResponseMessage
    {
        /// <summary>
        /// Maps the JSON names; callers treat a StatusCode of 200 as success.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("status_code")]
        public int StatusCode { get; set; }
        [Newtonsoft.Json.JsonProperty("mensaje")]
        public string Mensaje { get; set; }
    }
}
