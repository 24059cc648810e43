/*
 * Handles the rating of a booked class: it offers a fixed five-step scale, collects an optional
 * comment and sends both with the booking's ids to the web service. No options are fetched; the
 * scale is built in code, and the title comes from the class description passed to the
 * constructor. A 200 reply shows the server's message and then disables the rate button. Other
 * replies show the server message, or a connection warning when there is no reply, and leave the
 * button enabled.
 */
using System;
using System.Collections.Generic;
using NordeTro.Dependency;
using NordeTro.DbLocal;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using Plugin.DeviceInfo;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.MisReservas
{
    public class ReservasEncuestaPageViewModel : BindableBase
    {
        #region VARIABLES        
        public Picker Respuesta { get; set; }
        /// <summary>
        /// Both ids come from the constructor and go unchanged into the rating request.
        /// </summary>
        string iD;
        string idReserva;
        string descripcion_concepto;
        /// <summary>
        /// Plain property set only in the constructor, before any binding reads it; a description
        /// of "Yoga" gives "Clase de Yoga".
        /// </summary>
        public string Titulo { get; set; }
        public bool btnValorarIsEnabled { get; set; } = true;
        public string Comentario { get { return comentario; } set { SetProperty(ref comentario, value); } }
        string comentario;
        public List<PickerCustom> ListaPicker { get; set; }
        public DetailTurnosModel Detail { get { return detail; } set { SetProperty(ref detail, value); } }
        DetailTurnosModel detail;
        public bool IsEnabled { get { return isEnabled; } set { SetProperty(ref isEnabled, value); } }
        bool isEnabled;
        public PickerCustom SelectedPicker { get { return _selectedPicker; } set { SetProperty(ref _selectedPicker, value); } }
        PickerCustom _selectedPicker;
        #endregion
        #region CONSTRUCTOR
        public ReservasEncuestaPageViewModel(string Id, string IdReserva, string Descripcion_concepto)
        {
            iD = Id;
            idReserva = IdReserva;
            descripcion_concepto = Descripcion_concepto;
            Titulo = $"Clase de {Descripcion_concepto}";
            LoadPicker();
            EncuestaCommand = new Command(EncuestaCommandExecuted);
        }
        /// <summary>
        /// Keys run from 1 for "Excelente" to 5 for "Mala", so a lower key means a better rating;
        /// the server receives the key, not the text.
        /// </summary>
        void LoadPicker()
        {
            ListaPicker = new List<PickerCustom>();

            ListaPicker.Add(new PickerCustom
            {
                Key = 1,
                Value = "Excelente",
            });
            ListaPicker.Add(new PickerCustom
            {
                Key = 2,
                Value = "Muy buena",
            });
            ListaPicker.Add(new PickerCustom
            {
                Key = 3,
                Value = "Buena",
            });
            ListaPicker.Add(new PickerCustom
            {
                Key = 4,
                Value = "Regular",
            });
            ListaPicker.Add(new PickerCustom
            {
                Key = 5,
                Value = "Mala",
            });
        }
        #endregion
        #region METODOS
     
        #endregion
        #region COMMAND
        public System.Windows.Input.ICommand EncuestaCommand { get; set; }

        /// <summary>
        /// If no option has been picked, nothing is sent and the member is asked to pick one.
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
                // The progress dialog opens only after the selection check, so an empty selection
                // returns without showing it.
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                DbContext db = new DbContext();
                UsuarioModel user = db.GetUsuario();
                ServiceClient serviceClient = new ServiceClient();
                // This request carries no session token. The comment is escaped and a null one is
                // sent empty; choosing "Regular" sends califica=4.
                var response = await serviceClient.GetListAllWithParam<ResponseMessage>(Configuration.BaseUrl,
               $"pnl/spapp/wsturnero_mis_reservas_calificar?client={user.Client}&id={this.iD}&idReserva={this.idReserva}&califica={_selectedPicker.Key}&comentarios={Uri.EscapeDataString(this.comentario ?? string.Empty)}");
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                // Only status_code 200 counts as success. The server's mensaje text is shown in
                // both branches; no reply at all is reported as a connection problem.
                if (response?.StatusCode == 200)
                {

                    App.MessageSuccess(response.Mensaje);
                    // The plain property raises no change event, hence the explicit
                    // OnPropertyChanged that follows.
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

                // Any exception only hides the dialog; the member sees no message and can press
                // the button again.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
            }
        }
        #endregion
    }

    /// <summary>
    /// JSON reply model for this namespace, mapping status_code and mensaje; it is a different type
    /// from the same-named class used by the survey screen.
    /// </summary>
    public class ResponseMessage
    {
        [Newtonsoft.Json.JsonProperty("status_code")]
        public int StatusCode { get; set; }
        [Newtonsoft.Json.JsonProperty("mensaje")]
        public string Mensaje { get; set; }
    }
}
