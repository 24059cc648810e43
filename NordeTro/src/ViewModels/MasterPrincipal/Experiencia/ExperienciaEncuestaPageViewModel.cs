/*
 * Runs one survey screen: it fetches the answer options for a survey from the web service, shows
 * them in a picker, and sends the member's chosen answer with an optional comment back to the
 * server. The constructor stores the survey id and starts the load without waiting for it, so the
 * options and title appear only once the request returns. The load and the submit share the stored
 * survey id, the selected option and the comment. A 200 reply to the submit turns off the rate
 * button through an explicit change notification, and any other reply leaves it on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using Plugin.DeviceInfo;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.Experiencia
{
    public class ExperienciaEncuestaPageViewModel : BindableBase
    {
        #region VARIABLES        
        public Picker Respuesta { get; set; }
        /// <summary>
        /// Survey id given to the constructor; it goes into both the answers request and the rating
        /// request.
        /// </summary>
        string iDEncuesta;
        public string _titulo;
        /// <summary>
        /// Starts true and is set false only after a 200 reply; its plain setter raises no change
        /// event, so the submit raises one by hand.
        /// </summary>
        public bool btnValorarIsEnabled { get; set; } = true;

        public string Titulo { get { return _titulo; } set { SetProperty(ref _titulo, value); } }
        public string Comentario { get { return comentario; } set { SetProperty(ref comentario, value); } }
        string comentario;
        public bool IsBussy { get { return isBussy; } set { SetProperty(ref isBussy, value); } }
        bool isBussy;

        /// <summary>
        /// Plain property without notification; the load replaces it and then announces the change
        /// explicitly.
        /// </summary>
        public List<PickerCustom> ListaPicker { get; set; }
        public DetailTurnosModel Detail { get { return detail; } set { SetProperty(ref detail, value); } }
        DetailTurnosModel detail;
        public bool IsEnabled { get { return isEnabled; } set { SetProperty(ref isEnabled, value); } }
        bool isEnabled;
        public PickerCustom SelectedPicker { get { return _selectedPicker; } set { SetProperty(ref _selectedPicker, value); } }
        PickerCustom _selectedPicker;
        #endregion
        #region CONSTRUCTOR
        public ExperienciaEncuestaPageViewModel(string IdEncuesta)
        {
            iDEncuesta = IdEncuesta;
            LoadPicker();
            EncuestaCommand = new Command(EncuestaCommandExecuted);
        }
        async void LoadPicker()
        {
            try
            {
                // IsBussy and the progress dialog are reset both on the normal path and in the
                // catch, so neither stays on after a failed request.
                IsBussy = true;
                ServiceClient serviceClient = new ServiceClient();
                DbContext db = new DbContext();
                UsuarioModel user = db.GetUsuario();
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                var respuestas = await serviceClient.GetListAllWithParam<List<ExperienciasEncuestaModel>>(Configuration.BaseUrl,
                $"pnl/spapp/ws_encuestas_respuestas?client={user.Client}&encuesta={iDEncuesta}");
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBussy = false;
                // A new list on each load, so options never pile up if the load runs again.
                ListaPicker = new List<PickerCustom>();
                // An empty result leaves the picker with no options; a null one says the view could
                // not load.
                if (respuestas != null && respuestas.Count > 0)
                {
                    foreach (var item in respuestas)
                    {
                        // Each answer overwrites the title, so the title of the last answer
                        // returned is the one shown; with three answers, the third one's title
                        // wins.
                        Titulo = item.Titulo;
                        // A non-numeric Idrespuesta throws here. The catch then skips the
                        // notification below and says the view could not load.
                        this.ListaPicker.Add(
                            new PickerCustom
                            {
                                Key =int.Parse(item.Idrespuesta),
                                Value = item.Respuesta
                            });
                    }
                }
                else if (respuestas == null)
                {
                    App.MessageError("No se pudo cargar la vista");
                }
                // ListaPicker has no notifying setter, so without this call the picker keeps
                // showing the previous or empty list.
                OnPropertyChanged("ListaPicker");
            }
            catch (Exception)
            {
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBussy = false;
                App.MessageError("No se pudo cargar la vista");
            }
        }
        #endregion
        #region METODOS

        #endregion
        #region COMMAND
        /// <summary>
        /// Assigned in the constructor after the load has been started; it runs the submit below.
        /// </summary>
        public ICommand EncuestaCommand { get; set; }

        /// <summary>
        /// With no answer selected, nothing is sent and the member is asked to pick one.
        /// </summary>
        async void EncuestaCommandExecuted()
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
                UsuarioModel user = db.GetUsuario();
                // The session token from local storage is appended to the rating request.
                TableToken tableToken = db.GetToken();
                ServiceClient serviceClient = new ServiceClient();
                // The comment is escaped so spaces and symbols stay inside one query value; a null
                // comment is sent empty, and "muy bien & rapido" goes out as
                // "muy%20bien%20%26%20rapido". The answer is sent as the picker's integer key, not
                // its text.
                ResponseMessage response = await serviceClient.GetListAllWithParam<ResponseMessage>(Configuration.BaseUrl,
                $"pnl/spapp/ws_encuestas_valoraciones?client={user.Client}&encuesta={this.iDEncuesta}&respuesta={_selectedPicker.Key}&socio={user.IdUser}&comentarios={Uri.EscapeDataString(this.comentario ?? string.Empty)}&token={tableToken.Token}");
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                // Only status_code 200 counts as success. The server's mensaje is shown in both
                // branches; no reply at all is reported as a connection problem.
                if (response?.StatusCode == 200)
                {
                   
                    App.MessageSuccess(response.Mensaje);
                    btnValorarIsEnabled = false;
                    OnPropertyChanged(nameof(btnValorarIsEnabled));

                }
                else
                {
                    App.MessageError(response?.Mensaje ?? "Verifique su conexion a internet");
                }
            }
            catch (Exception)
            {

                // A failure here only hides the dialog; no message is shown and the button stays
                // enabled.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
            }
        }
        #endregion
    }

    /// <summary>
    /// Reply of the rating service; Newtonsoft maps the JSON fields status_code and mensaje onto
    /// these properties. The same-named class in the MisReservas namespace is a separate type with
    /// the same shape.
    /// </summary>
    public class ResponseMessage
    {
        [Newtonsoft.Json.JsonProperty("status_code")]
        public int StatusCode { get; set; }
        [Newtonsoft.Json.JsonProperty("mensaje")]
        public string Mensaje { get; set; }
    }
}
